/*
 * Ties one attribute's chart data to its ID and to whether its values are strings or numbers.
 */
using System;
using System.Collections.Generic;
using JalvoNix.Charting.Contracts;

namespace JalvoNix.Charting.ChartControlContracts
{
    public enum AttributeDataType
    {
        String,
        Numeric
    }

    public class AttributeDataInfo
    {
        public UniqueAttributeID UniqueId { get; set; }
        public AttributeDataType AttributeDataType { get; set; }
        public IList<ChartData> ChartData { get; set; }
    }
}
