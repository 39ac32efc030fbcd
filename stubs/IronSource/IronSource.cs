// Stand-in for the IronSource ads SDK (global namespace): the agent, config and banner types the
// game's IronSourceInitializer calls. It shows no ads and contacts nothing; it only records what was
// called so tests can read it. Written from the game's calls only.

/// <summary>
/// The SDK agent. IronSource.Agent is never null.
/// </summary>
public sealed class IronSource
{
    private static readonly IronSource agent = new IronSource();

    private IronSource()
    {
    }

    public static IronSource Agent
    {
        get { return agent; }
    }

    /// <summary>
    /// Test hook: clears everything the agent and IronSourceConfig.Instance have recorded.
    /// The same Agent and Instance objects stay in place.
    /// </summary>
    public static void Reset()
    {
        agent.AppKey = null;
        agent.IntegrationValidated = false;
        agent.BannerLoaded = false;
        agent.BannerShown = false;
        agent.BannerSize = null;
        agent.BannerPosition = IronSourceBannerPosition.TOP;
        IronSourceConfig.Instance.ResetRecorded();
    }

    /// <summary>
    /// Recorded: the key of the last init call, or null if init was not called.
    /// </summary>
    public string AppKey { get; private set; }

    /// <summary>
    /// Recorded: true once validateIntegration was called.
    /// </summary>
    public bool IntegrationValidated { get; private set; }

    /// <summary>
    /// Recorded: true once loadBanner was called.
    /// </summary>
    public bool BannerLoaded { get; private set; }

    /// <summary>
    /// Recorded: true after displayBanner, false after hideBanner (and at start).
    /// </summary>
    public bool BannerShown { get; private set; }

    /// <summary>
    /// Recorded: the size of the last loadBanner call, or null.
    /// </summary>
    public IronSourceBannerSize BannerSize { get; private set; }

    /// <summary>
    /// Recorded: the position of the last loadBanner call (TOP if none).
    /// </summary>
    public IronSourceBannerPosition BannerPosition { get; private set; }

    /// <summary>
    /// Always the empty string: the stand-in has no advertiser id.
    /// </summary>
    public string getAdvertiserId()
    {
        return "";
    }

    public void validateIntegration()
    {
        IntegrationValidated = true;
    }

    public void init(string appKey)
    {
        AppKey = appKey;
    }

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        BannerLoaded = true;
        BannerSize = size;
        BannerPosition = position;
    }

    public void displayBanner()
    {
        BannerShown = true;
    }

    public void hideBanner()
    {
        BannerShown = false;
    }
}

/// <summary>
/// SDK configuration. IronSourceConfig.Instance is never null.
/// </summary>
public sealed class IronSourceConfig
{
    private static readonly IronSourceConfig instance = new IronSourceConfig();

    private IronSourceConfig()
    {
    }

    public static IronSourceConfig Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Recorded: the value of the last setClientSideCallbacks call (false if none).
    /// </summary>
    public bool ClientSideCallbacks { get; private set; }

    public void setClientSideCallbacks(bool status)
    {
        ClientSideCallbacks = status;
    }

    internal void ResetRecorded()
    {
        ClientSideCallbacks = false;
    }
}

/// <summary>
/// Banner size in pixels.
/// </summary>
public class IronSourceBannerSize
{
    public IronSourceBannerSize(int width, int height)
    {
        Width = width;
        Height = height;
    }

    /// <summary>
    /// Recorded for tests: the width passed to the constructor.
    /// </summary>
    public int Width { get; private set; }

    /// <summary>
    /// Recorded for tests: the height passed to the constructor.
    /// </summary>
    public int Height { get; private set; }
}

/// <summary>
/// Where the banner is anchored.
/// </summary>
public enum IronSourceBannerPosition
{
    TOP,
    BOTTOM
}
