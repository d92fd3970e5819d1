/*
 * The themes that stages pick by index.
 */
using System.Collections.Generic;

[System.Serializable]
public class ThemePack
{
	public List<Theme> themeList;
}
