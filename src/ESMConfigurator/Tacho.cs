namespace ESMConfigurator
{
    /// <summary>
    /// Tacho inputs of the module. Only NONE is used: the tacho tables are not part of this program.
    /// </summary>
    public class Tacho
    {
        public enum InputType
        {
            NONE
        }
    }
}
