namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
    /// <summary>
    /// Represents a model.
    /// </summary>
    public class AIModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AIModel"/> class.
        /// </summary>
        /// <param name="provider">The name of the provider.</param>
        /// <param name="id">The ID of the model.</param>
        public AIModel(string provider, string id)
        {
            // Neither value is checked, so a missing Id surfaces later, when a client wrapper is
            // created.
            this.Provider = provider;
            this.Id = id;
        }

        /// <summary>
        /// Gets the name of the provider.
        /// </summary>
        public string Provider { get; }

        /// <summary>
        /// Gets the ID of the model.
        /// </summary>
        public string Id { get; }
    }
}
