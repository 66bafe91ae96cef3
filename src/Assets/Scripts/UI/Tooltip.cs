/*
 * Shows a localized tooltip over a UI element: the text field holds a key that is resolved through
 * the matching static Locale property. Any hotkey bindings on the same object are appended in
 * brackets. Start registers pointer enter and exit handlers on an EventTrigger. Entering shows the
 * shared TooltipPrototype after 0.7 s and schedules a hide after 5 s; exiting cancels both timers
 * and hides it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class Tooltip : MonoBehaviour
{
	/// <summary>
	/// This is just the name, real message will be loaded from the Locale class.
	/// </summary>
	public string text;
	/// <summary>
	/// The key copied in Awake, so that later locale changes resolve it again after text has been
	/// overwritten with the message.
	/// </summary>
	private string _originalText;
	private int _timeout = -1;
	private int _hideTimeout = -1;

	void Start()
	{
		this.UpdateText();
		EventTrigger trigger = this.GetComponent<EventTrigger>();
		if (trigger == null)
			trigger = this.gameObject.AddComponent<EventTrigger>();
		if (trigger.delegates == null)
			trigger.delegates = new List<EventTrigger.Entry>();

		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerEnter;
		entry.callback.AddListener(OnPointerEnter);
		trigger.delegates.Add(entry);

		entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerExit;
		entry.callback.AddListener(OnPointerExit);
		trigger.delegates.Add(entry);
	}

	private void UpdateText()
	{
		// Reads the static property named "Tooltip" plus the key from Locale through reflection.
		string result = (string)typeof(Locale).GetProperty("Tooltip" + _originalText).GetGetMethod().Invoke(null, null);

		Hotkey hk = GetComponent<Hotkey>();
		if(hk)
		{
			foreach (Settings.KeyBinding kb in hk.keyBind)
			{
				result = result + " [" + KeyBindingPanel.GetKeyName(Settings.GetKey(kb, true)) + "]";
			}
		}

		text = result;
	}

	void Awake()
	{
		_originalText = text;
		Localize.LocaleChanged += UpdateText;
	}

	void OnDestroy()
	{
		Localize.LocaleChanged -= UpdateText;
	}
	
	public void OnPointerEnter(BaseEventData data)
	{
		// The tooltip is placed using the element's four world-space corners.
		_timeout = Tweener.Delay(0.7f, t =>
			{
				RectTransform rect = this.GetComponent<RectTransform>();
				Vector3[] corners = new Vector3[4];
				rect.GetWorldCorners(corners);
				TooltipPrototype.instance.Show(corners, this.text);
			});

		Tweener.Stop(this._hideTimeout);
		// Even if the pointer stays over the element, the tooltip hides itself after 5 seconds.
		this._hideTimeout = Tweener.Delay(5f, t => OnPointerExit(null));
	}

	public void OnPointerExit(BaseEventData data)
	{
		Tweener.Stop(_timeout);
		Tweener.Stop(this._hideTimeout);
		// Resetting to -1 marks both timers as idle.
		_timeout = -1;
		this._hideTimeout = -1;
		TooltipPrototype.instance.Hide();
	}
}
