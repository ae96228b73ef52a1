/// <summary>
/// The vertical edge to anchor against; Top is zero, the default.
/// </summary>
public enum VerticalAnchor
{
    Top, Bot
}
