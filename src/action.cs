/// <summary>
/// Same shape as System.Action but a distinct type, so the two don't convert implicitly.
/// </summary>
public delegate void action();
