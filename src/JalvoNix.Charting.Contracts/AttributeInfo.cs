/*
 * Describes a chart attribute by its display name, a unique identifier and a date-time flag.
 * Overloads without the flag set IsDateTime to false, and all three properties can still be set
 * after construction.
 */
namespace JalvoNix.Charting.Contracts
{
    public class AttributeInfo
    {
		public AttributeInfo(string name, string uniqueId)
		{
			Name = name;
			// The raw text is wrapped in a new UniqueAttributeID, as in the flagged overload
			// below.
			UniqueId = new UniqueAttributeID(uniqueId);
			IsDateTime = false;
		}

		public AttributeInfo(string name, string uniqueId, bool isDateTime)
		{
			Name = name;
			UniqueId = new UniqueAttributeID(uniqueId);
			IsDateTime = isDateTime;
		}

		public AttributeInfo(string name, UniqueAttributeID uniqueAttributeId)
		{
			Name = name;
			UniqueId = uniqueAttributeId;
			IsDateTime = false;
		}

		public AttributeInfo(string name, UniqueAttributeID uniqueAttributeId, bool isDateTime)
		{
			Name = name;
			UniqueId = uniqueAttributeId;
			IsDateTime = isDateTime;
		}

		public string Name { get; set; }

		public UniqueAttributeID UniqueId { get; set; }

		public bool IsDateTime { get; set; }
    }
}
