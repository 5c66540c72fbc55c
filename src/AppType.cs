/// <summary>
/// Distinguishes app build variants by store and platform as enum values.
/// </summary>
public enum AppType
{
    GooglePlay_iOsFree,
    Amazon_iOsFull
}
