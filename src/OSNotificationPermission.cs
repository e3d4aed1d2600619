/// <summary>
/// Three notification permission states: not determined, denied and authorized, numbered 0, 1 and
/// 2.
/// </summary>
public enum OSNotificationPermission {
    NotDetermined,
    Denied,
    Authorized
}
