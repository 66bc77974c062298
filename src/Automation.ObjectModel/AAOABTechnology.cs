using System;

namespace Automation.ObjectModel
{
    /// <summary>
    /// The accessibility technology of an object, with its platform and application type
    /// </summary>
    public class AAOABTechnology
    {
        /// <summary>
        /// The technology type
        /// </summary>
        public AAOABTechnologyType techType;

        /// <summary>
        /// The name of the platform
        /// </summary>
        public string platformType;

        /// <summary>
        /// The application type
        /// </summary>
        public AAOABApplicationType applicationType;

        /// <summary>
        /// Creates the technology from the names kept in an avatar
        /// </summary>
        /// <param name="techType">Name of the technology type</param>
        /// <param name="platformType">Name of the platform</param>
        public AAOABTechnology(string techType, string platformType)
        {
            this.techType = (AAOABTechnologyType)Enum.Parse(typeof(AAOABTechnologyType), techType);
            this.platformType = platformType;
            applicationType = AAOABApplicationType.None;
        }
    }
}
