/// <summary>
/// Download outcome; None, the default value, means no failure.
/// </summary>
public enum WWWLoadingError
{
    None,
    WWWError
}
