// The game's own definition, missing from the first commit, written from its callers: a field panel's colour (MGObject_3dFieldPanel.ChangePanelColor).
namespace MGDef
{
	public enum PANEL_COLOR
	{
		NORMAL,
		RIDE,
		MOVERANGE,
	}
}
