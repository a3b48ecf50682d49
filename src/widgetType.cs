/*
 * Layout kinds a UI widget can take, such as buttons, sliders, text, input, item displays and
 * webviews.
 */
using UnityEngine;

[System.Serializable]
public enum WidgetType{
	OneButton,
	TwoButtons,
	ThreeButtons,
	FourButtons,
	AutoSlider,
	AssHole,
	LongText,
	ManualSlider,
	OneLineInput,
	SimpleTexture,
	EquipDisplayer,
	EquipDisplayerTwoButtons,
	Iap,
	Webview,
	BuyItem,
	Item,
	UseTwoItem,
	WebviewDeluxe,
	MultiButtons,
	MultiLines,
	UnionInverse
}
