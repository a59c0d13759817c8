namespace ESMConfigurator
{
    /// <summary>
    /// The Service window's CAN analyzer. Service only declares a field of it; nothing uses it yet.
    /// </summary>
    public class CANAnalyzer
    {
    }
}
