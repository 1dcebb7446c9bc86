// Stand-in for the commercial dotnetCHARTING.WinForms package, which no registry serves: the data
// types of a chart, with only the members the workshop calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace dotnetCHARTING.WinForms
{
    public enum ChartType
    {
        ScatterLine
    }

    /// <summary>
    /// One point of a series; the tool tip shows when the mouse rests on the point.
    /// </summary>
    public class Element
    {
        public double XValue;
        public double YValue;
        public Color Color = Color.Empty;
        public Hotspot Hotspot = new Hotspot();
    }

    public class Hotspot
    {
        public string ToolTip;
    }

    public class ElementCollection : IEnumerable<Element>
    {
        private readonly List<Element> items = new List<Element>();

        public void Add(Element e)
        {
            items.Add(e);
        }

        public IEnumerator<Element> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    /// <summary>
    /// A named line of points, drawn in the colour of its DefaultElement.
    /// </summary>
    public class Series
    {
        public string Name;
        public ElementCollection Elements = new ElementCollection();
        public Element DefaultElement = new Element();
    }

    public class SeriesCollection : IEnumerable<Series>
    {
        private readonly List<Series> items = new List<Series>();

        // Tells the chart that holds this collection to draw itself again.
        internal event EventHandler Changed;

        public void Add(Series s)
        {
            items.Add(s);
            OnChanged();
        }

        public void Add(SeriesCollection sc)
        {
            items.AddRange(sc.items);
            OnChanged();
        }

        public void Clear()
        {
            items.Clear();
            OnChanged();
        }

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        public int Count
        {
            get { return items.Count; }
        }

        public Series this[int i]
        {
            get { return items[i]; }
        }

        public IEnumerator<Series> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class ChartArea
    {
        public LegendBox LegendBox = new LegendBox();
        public Axis XAxis = new Axis();
        public Axis YAxis = new Axis();
    }

    public class LegendBox
    {
        public bool Visible = true;
    }

    public class Axis
    {
        public AxisLabel Label = new AxisLabel();
    }

    public class AxisLabel
    {
        public string Text;
    }
}
