/// <summary>
/// Notification permission states; NotDetermined is 0, so it is the enum's default value.
/// </summary>
public enum OSNotificationPermission {
	NotDetermined = 0,
	Authorized,
	Denied
}
