/// <summary>
/// Engine layers by name: Default is shown in the world, Gui is the layer the GUI camera shows
/// and the buttons are touched on.
/// </summary>
public enum layerTypes
{
	Default = 0,
	Gui = 25
}
