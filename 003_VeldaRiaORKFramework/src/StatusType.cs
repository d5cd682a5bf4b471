using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Registers text codes for name, short name, description, icon and custom content of a status
    /// type.
    /// </summary>
    [TextCode(typeof(StatusTypeAsset), "Status Type", "<statustype.", new string[] { "<statustype.name=", "<statustype.shortname=", "<statustype.description=", "<statustype.icon=", "<statustype.custom guid=\"" }, new string[] { "Name", "Short Name", "Description", "Icon", "Custom Content" })]
    [EditorLanguageExport("StatusType")]
    /// <summary>
    /// The status type data.
    /// </summary>
    public class StatusType : BaseSubTypeData<StatusTypeAsset, StatusType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StatusType"/> class.
        /// </summary>
        public StatusType()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusType"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public StatusType(String name)
            : base(name)
        {

        }

        /// <summary>
        /// Gets a value indicating if the status type has sub types.
        /// </summary>
        /// <returns><c>true</c>, if status type has sub types, <c>false</c> otherwise.</returns>
        public override bool HasSubTypes()
        {
            // Scans every status type on each call, so the cost grows with the number of types.
            for (int i = 0; i < ORK.StatusTypes.Count; i++)
            {
                var type = ORK.StatusTypes.Get(i).ParentType;

                // A type has sub types if any registered type names it as its direct parent.
                if (type == this)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
