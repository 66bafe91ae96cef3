/*
 * Keeps a bridge's icon button over the bridge on screen, showing either its tunnel or its bridge
 * variant and clamping it inside the screen margins. Assigning Bridge picks the variant and places
 * the icon at once, and Update then follows the bridge every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BridgeUI : MonoBehaviour
{
	private Bridge _bridge;
	
	public Bridge Bridge
	{
		get { return _bridge; }
		set
		{
			_bridge = value;
			UpdateType();
			Update();
		}
	}
	
	private Transform _bridgeUI;
	
	void Awake()
	{
		_bridgeUI = transform;
	}
	
	private Button _button;
	
	void UpdateType()
	{
		Button bridgeButton = _bridgeUI.FindChild("BridgeButton").GetComponent<Button>();
		Button tunnelButton = _bridgeUI.FindChild("TunnelButton").GetComponent<Button>();
		
		if(_bridge.disableTrainEffects)
		{
			_button = tunnelButton;
			bridgeButton.gameObject.SetActive(false);
		}
		else
		{
			_button = bridgeButton;
			tunnelButton.gameObject.SetActive(false);
		}
	}
	
	public void IconClicked()
	{
		_bridge.Spawn();
	}
	
	void Update()
	{
		var position = UIUtils.WorldToUI(_bridge.GetComponent<CellAligned>().GetCellsAreaBounds().center + Vector3.up);
						
		var width = Screen.width;
		var height = Screen.height;

		float minX = 30;
		float minY = 2;
		float maxX = width - 30;
		float maxY = height - 85;

		float clX = Mathf.Max(minX, Mathf.Min(maxX, position.x));
		float clY = Mathf.Max(minY, Mathf.Min(maxY, position.y));

		// Any clamp marks the icon as off-screen and halves the button's alpha, for example a
		// bridge projected at x = -10 that is pinned to 30.
		var offscreen = clX != position.x || clY != position.y;
				
		position.x = clX;
		position.y = clY;
		position.z = 0;
		_bridgeUI.position = position;

		// Button
		_button.image.color = new Color(1f, 1f, 1f, offscreen ? 0.5f : 1);
	}
}
