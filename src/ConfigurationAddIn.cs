namespace SaverXBMC
{
    /// <summary>
    /// Settings of the add-in
    /// </summary>
    public class ConfigurationAddIn
    {
        public string ActorPathImagesByName { get; set; }

        public bool UseExtraFanArt { get; set; }
    }
}
