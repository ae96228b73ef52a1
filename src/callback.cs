/// <summary>
/// A one-argument callback, used by WWWRequest.GET to hand the finished request to its caller.
/// </summary>
public delegate void callback<T>(T value);
