/// <summary>
/// Supplies the AndroidSocialManager that SocialManager.Instance creates.
/// </summary>
public static class SocialManagerFactory {
    public static SocialManager GetSocialManager() {
        return new AndroidSocialManager();
    }
}
