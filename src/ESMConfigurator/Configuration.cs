namespace ESMConfigurator
{
    /// <summary>
    /// The car database document that FormMain loads, for the parts that have no FormMain.
    /// </summary>
    public static class Configuration
    {
        public static Xml2CSharp.ImmoControl xmlDocument;
    }
}
