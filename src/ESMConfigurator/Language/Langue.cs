namespace ESMConfigurator.Language
{
    /// <summary>
    /// The program's texts. The txt__z7kWjFB7_pa6boU9 texts keep only what their use needs: the
    /// "_#" marker that the parameter's name replaces, and the places of the page number and the
    /// page count.
    /// </summary>
    public static class Langue
    {
        public const string txt__z7kWjFB7_pa6boU9 = "_#";
        public const string txt__z7kWjFB7_pa6boU9_wizard = "{0}/{1}";
        public const string txt__z7kWjFB7_pa6boU9_param = "{0}/{1}";
        public const string txt_word_next = "Next";
        public const string txt_word_continue = "Continue";
    }
}
