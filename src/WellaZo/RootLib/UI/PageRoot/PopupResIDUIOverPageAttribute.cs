// The game's own attribute, missing from the first commit, written from its callers: marks a field that holds the
// resource ID of an over page (SAUIOverFrameManager), for the editor to offer the IDs in a popup. Nothing reads it at
// run time.
using System;

[AttributeUsage(AttributeTargets.Field)]
public class PopupResIDUIOverPageAttribute : Attribute
{
	public PopupResIDUIOverPageAttribute(string filter)
	{
		Filter = filter;
	}

	public string Filter { get; private set; }
}
