/// <summary>
/// A parameterless callback: button release handlers, the back button and the hero's moves.
/// </summary>
public delegate void Procedure();
