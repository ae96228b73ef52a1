/// <summary>
/// The horizontal side to anchor against; Left is zero, the default.
/// </summary>
public enum HorizontalAnchor
{
    Left, Right
}
