/*
 * Steps an Image through a sprite list at framesPerSecond, in list order or in a comma-separated
 * index order that Awake parses once. Update adds up elapsed time and advances one frame per
 * interval. At the end of the list it wraps to the first index and stops unless loop is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent(typeof(Image))]
public class AnimatedImage : MonoBehaviour
{
	public float framesPerSecond = 0;
	public List<Sprite> frames;
	
	public bool sequental = false;
	public string sequence;
	public bool loop;
	
	private List<int> _sequence;
	
	private float _delta = 0;
	private int _index = 0;
	
	private bool _active = true;
	private Image _image;
	
	public bool Active
	{
		get { return _active; }
		set { _active = value; }
	}
	
	public int ForceFrame
	{
		set { _image.sprite = frames[value]; }
	}
	
	void Awake()
	{
		_sequence = new List<int>();
		if(sequental)
		{
			// Entries that are not integers or are out of range are logged and skipped, so "0, 2,
			// 9" with three frames gives 0 and 2.
			String[] parts = sequence.Split(new Char[] {','});
			foreach(String p in parts)
			{
				int x;
				if(!Int32.TryParse(p.Trim(), out x))
				{
					Debug.Log("Invalid sequence value " + p);
					continue;
				}
				if(x < 0 || x >= frames.Count)
				{
					Debug.Log("Invalid sequence index " + x);
					continue;
				}
				_sequence.Add(x);
			}
		}
		
		_image = GetComponent<Image>();
	}
	
	void Update()
	{
		if(!_active || framesPerSecond <= 0)
			return;

		_delta += Time.deltaTime;
		
		float threshold = 1f / framesPerSecond;
		
		int count = sequental ? _sequence.Count : frames.Count;
		if(threshold < _delta)
		{
			_delta = threshold > 0 ? _delta - threshold : 0;
			
			// Without loop, the sprite left on screen is the last frame, and _index is already
			// back at 0 for a later restart.
			if((++_index) >= count)
			{
				_index = 0;
				_active = loop;
			}
				
			if(_active && count > 0)
			{
				int idx = sequental ? _sequence[_index] : _index;
				_image.sprite = frames[idx];
			}
		}
	}

	public void RestartAnimation()
	{
		_active = true;
		_index = 0;
		_delta = 0;
		
		if((sequental ? _sequence.Count : frames.Count) == 0)
			return;
		
		int idx = sequental ? _sequence[_index] : _index;
		_image.sprite = frames[idx];		
	}
}
