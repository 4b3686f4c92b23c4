/*
 * Three identifier wrappers, for attributes, charts and tables, each hold one immutable string and
 * compare by that string rather than by reference. The parameterless constructor draws a fresh
 * GUID, and the string constructor keeps the given text unchanged. Equality requires the exact
 * runtime type, so an attribute ID never equals a chart ID with the same text.
 */
using System;
using System.Diagnostics;

namespace JalvoNix.Charting.Contracts
{
    [DebuggerDisplay("{DebuggerDisplay}")]
    public class UniqueAttributeID
    {
        private readonly string _id;

        public UniqueAttributeID()
        {
            // Guid.ToString() gives the 36-character hyphenated form, so each parameterless
            // instance gets its own value.
            _id = Guid.NewGuid().ToString();
        }
        public UniqueAttributeID(string id)
        {
            _id = id;
        }

        public string ID { get { return _id; } }

        public bool Equals (UniqueAttributeID other)
        {
            if(other == null)
                return false;
            if(ReferenceEquals(this, other))
                return true;
            // String == is ordinal and case-sensitive, so "ABC" and "abc" are different IDs.
            return other.ID == ID;
        }
        public override bool Equals(object obj)
        {
            if(obj == null)
                return false;
            if(ReferenceEquals(this, obj))
                return true;
            // The exact-type test also rejects subclasses, which keeps Equals symmetric between a
            // base and a derived instance.
            if(obj.GetType() != typeof(UniqueAttributeID))
                return false;
            return Equals((UniqueAttributeID)obj);
        }
        public override int GetHashCode()
        {
            // The hash comes from the same string Equals compares, so equal IDs land in the same
            // dictionary bucket.
            return _id.GetHashCode();
        }

        /// <summary>
        /// The DebuggerDisplay attribute reads this property, so debugger windows show the type
        /// name followed by the ID.
        /// </summary>
        public string DebuggerDisplay { get { return string.Format("UniqueAttributeID {0}", _id); } }
    }

    [DebuggerDisplay("{DebuggerDisplay}")]
    public class UniqueChartID
    {
        private readonly string _id;

        public UniqueChartID()
        {
            _id = Guid.NewGuid().ToString();
        }
        public UniqueChartID(string id)
        {
            _id = id;
        }

        public string ID { get { return _id; } }

        public bool Equals (UniqueChartID other)
        {
            if(other == null)
                return false;
            if(ReferenceEquals(this, other))
                return true;
            // If both IDs are null, == returns true, so such instances still compare equal.
            return other.ID == ID;
        }
        public override bool Equals(object obj)
        {
            if(obj == null)
                return false;
            if(ReferenceEquals(this, obj))
                return true;
            if(obj.GetType() != typeof(UniqueChartID))
                return false;
            return Equals((UniqueChartID)obj);
        }
        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        public string DebuggerDisplay { get { return string.Format("UniqueChartID {0}", _id); } }

    }

    [DebuggerDisplay("{DebuggerDisplay}")]
    public class UniqueTableID
    {
        private readonly string _id;
        public UniqueTableID()
        {
            _id = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// Value identity example: new UniqueTableID("t1").Equals(new UniqueTableID("t1")) is true,
        /// while two parameterless instances differ.
        /// </summary>
        public UniqueTableID(string id)
        {
            _id = id;
        }
       
        public string ID { get { return _id; } }


        public bool Equals(UniqueTableID other)
        {
            if(other == null)
                return false;
            if(ReferenceEquals(this, other))
                return true;
            return other.ID == ID;
        }
        public override bool Equals(object obj)
        {
            if(obj == null)
                return false;
            if(ReferenceEquals(this, obj))
                return true;
            if(obj.GetType() != typeof(UniqueTableID))
                return false;
            return Equals((UniqueTableID)obj);
        }
        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        public string DebuggerDisplay { get { return string.Format("UniqueTableID {0}", _id); } }
    }


}
