/*
 * Token update payload built from the old token, with a new Metadata object created in the
 * constructor.
 */
using Newtonsoft.Json;

namespace NordaTia.Api.Models
{
    public class UpdateTokenApiModel
    {
        /// <summary>
        /// Both properties are get-only, so they are fixed once the constructor runs.
        /// </summary>
        public string OldToken { get; }

        public MetadataApiModel Metadata { get; }

        public UpdateTokenApiModel(string oldToken)
        {
            OldToken = oldToken;
            Metadata = new MetadataApiModel();
        }
    }
}
