/*
 * XML-serializable pairing of a segment description with its units; the empty constructor exists
 * because XmlSerializer needs a parameterless one.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Random = System.Random;
using Object = UnityEngine.Object;

public class SegmentData
{
    public SegmentData()
    {
    }

    public SegmentData(SegmentInfo segment, List<UnitSegmentInfo> units)
    {
        Segment = segment;
        Units = units;
    }

    public int ID = -1;

    [XmlElement("Segment")]
    public SegmentInfo Segment;

    /// <summary>
    /// XmlElement on a list writes each unit as a repeated UnitSegmentInfo element with no wrapping
    /// element.
    /// </summary>
    [XmlElement("UnitSegmentInfo")]
    public List<UnitSegmentInfo> Units;
}
