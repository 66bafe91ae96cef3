/*
 * Sets a Text label to the value of the Locale static property named by text. It does this on
 * Awake and again on each LocaleChanged broadcast until the object is destroyed.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Localize  : MonoBehaviour 
{
	public Text label;
	public string text;

	public static event System.Action LocaleChanged;
	public static void FireLocaleChanged()
	{
		if(LocaleChanged != null)
				LocaleChanged();
	}

	void Awake()
	{
		ProcessLocale();
		LocaleChanged += ProcessLocale;
	}

	public void ProcessLocale()
	{
		if (text != string.Empty)
		{
			if (label == null)
			{
				label = GetComponent<Text>();
			}
			try 
			{
				// Any failure, including a name with no such property, is logged rather than
				// thrown.
				label.text = (string)typeof (Locale).GetProperty (text).GetGetMethod ().Invoke (null, null);
			}
			catch 
			{
				Debug.LogError ("<" + text + "> is not localized.");
			}
		}
	}

	void OnDestroy()
	{
		LocaleChanged -= this.ProcessLocale;
	}
}
