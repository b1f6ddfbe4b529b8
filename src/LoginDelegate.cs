/// <summary>
/// A callback that is told whether a sign-in attempt succeeded.
/// </summary>
public delegate void LoginDelegate(bool success);
