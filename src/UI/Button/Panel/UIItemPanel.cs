using EscapeSystem;

namespace UI.Button.Panel
{
	/// <summary>
	/// One inventory slot: the item it holds, tapped to show its close-up.
	/// </summary>
	public class UIItemPanel : UIButtonObj
	{
		public ItemInfo Info { get; set; }
	}
}
