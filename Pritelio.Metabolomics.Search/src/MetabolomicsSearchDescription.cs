namespace Pritelio.Metabolomics.Search
{
    using System.Collections.Generic;
    using System.Collections.Specialized;

    /// <summary>
    /// Immutable holder for a search profile; it keeps the dictionaries it is given rather than
    /// copying them, so later changes by the caller show through.
    /// </summary>
    public class MetabolomicsSearchDescription : IMetabolomicsSearchDescription
    {
        private readonly OrderedDictionary description;

        private readonly OrderedDictionary details;

        private readonly IEnumerable<string> sensitiveKeys;
        
        /// <summary>
        /// Nulls are stored as given and are not checked here.
        /// </summary>
        public MetabolomicsSearchDescription(OrderedDictionary description, OrderedDictionary details, IEnumerable<string> sensitiveKeys)
        {
            this.description = description;
            this.details = details;
            this.sensitiveKeys = sensitiveKeys;
        }

        /// <summary>
        /// A user-friendly representation of this search description.
        /// </summary>
        public OrderedDictionary Description
        {
            get
            {
                return this.description;
            }
        }

        /// <summary>
        /// Full details about the associated database.
        /// Used when editing, deleting, etc.
        /// </summary>
        public OrderedDictionary Details
        {
            get
            {
                return this.details;
            }
        }

        /// <summary>
        /// Keys which should not be stored in user experience tracking because they contain sensitive information.
        /// </summary>
        public IEnumerable<string> SensitiveKeys
        {
            get 
            { 
                return this.sensitiveKeys; 
            }
        }
    }
}
