// Plain stand-in for the commercial charting control: it holds only the members the Logs view calls.
// The charts keep their axes and series but draw nothing.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MindFusion.Charting.Wpf
{
    #region Enums

    public enum GridType
    {
        Horizontal,
        Both
    }

    public enum LineType
    {
        Simple
    }

    public enum CrosshairType
    {
        Vertical,
        Combined
    }

    public enum LabelType
    {
        None,
        AutoScale,
        Value
    }

    public enum ScatterType
    {
        PlusCross,
        Ellipse
    }

    public enum Behavior
    {
        Zoom,
        ZoomPan
    }

    #endregion

    #region Axes and Series

    public class Axis
    {
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public double Interval { get; set; }
        public int IntervalCount { get; set; }
        public double Tick { get; set; }
        public double AxisCrossingPoint { get; set; }
        public string Title { get; set; }
        public double TitleRotationAngle { get; set; }
        public string LabelFormat { get; set; }
        public LabelType LabelType { get; set; }
        public Brush LabelStroke { get; set; }
        public Brush TitleStroke { get; set; }
        public FontFamily LabelFontFamily { get; set; }
        public FontFamily TitleFontFamily { get; set; }
        public Visibility Visibility { get; set; }
    }

    public class Series : FrameworkElement
    {
        public string Title { get; set; }
        public double StrokeThickness { get; set; }
        public List<Brush> Fills { get; } = new List<Brush>();
        public List<Brush> Strokes { get; } = new List<Brush>();
        public DoubleCollection XData { get; set; } = new DoubleCollection();
        public DoubleCollection YData { get; set; } = new DoubleCollection();
        public FontFamily LabelFontFamily { get; set; }
        public Brush LabelForeground { get; set; }
    }

    public class LineSeries : Series
    {
        public LineSeries(Axis xAxis, Axis yAxis)
        {
            YAxis = yAxis;
        }

        public Axis YAxis { get; }
        public ScatterType ScatterType { get; set; }
        public List<Brush> ScatterFills { get; } = new List<Brush>();
        public List<Brush> ScatterStrokes { get; } = new List<Brush>();
        public bool Curve { get; set; }
        public List<string> Labels { get; set; }
        public Brush LabelBackground { get; set; }
        public Brush LabelBorderBrush { get; set; }
    }

    public class BarSeries : Series
    {
    }

    public class SeriesLegend : FrameworkElement
    {
        public IEnumerable LabelsSource { get; set; }
        public IEnumerable BrushesSource { get; set; }
    }

    public static class LayoutPanel
    {
        public static void SetDock(UIElement element, Dock dock)
        {
            DockPanel.SetDock(element, dock);
        }
    }

    #endregion

    #region Event Args

    public class ZoomChangedArgs : EventArgs
    {
        public double[] StartNum { get; set; }
        public double[] EndNum { get; set; }
    }

    public class CrosshairPositionChangedArgs : EventArgs
    {
        public double XValue { get; set; }
    }

    #endregion

    #region Charts

    public class LineChart : Control
    {
        public string Title { get; set; }
        public FontFamily TitleFontFamily { get; set; }
        public GridType GridType { get; set; }
        public LineType LineType { get; set; }
        public bool ShowCrosshair { get; set; }
        public CrosshairType CrosshairType { get; set; }
        public Behavior Behavior { get; set; }
        public ObservableCollection<Axis> XAxes { get; } = new ObservableCollection<Axis>();
        public ObservableCollection<Axis> YAxes { get; } = new ObservableCollection<Axis>();
        public ObservableCollection<Axis> Y2Axes { get; } = new ObservableCollection<Axis>();
        public ObservableCollection<Series> Series { get; } = new ObservableCollection<Series>();

        // Never raised: nothing is drawn, so the user can neither zoom nor move the crosshair.
        public event EventHandler<ZoomChangedArgs> ZoomChanged;
        public event EventHandler<CrosshairPositionChangedArgs> CrosshairPositionChanged;

        /// <summary>
        /// Nothing is drawn, so there is no zoom to undo.
        /// </summary>
        public void ResetZoom()
        {
        }

        /// <summary>
        /// Nothing is drawn, so there is no zoom to undo.
        /// </summary>
        public void ZoomOut()
        {
        }
    }

    public class BarChart : Control
    {
        public string Title { get; set; }
        public FontFamily TitleFontFamily { get; set; }
        public GridType GridType { get; set; }
        public ObservableCollection<Axis> XAxes { get; } = new ObservableCollection<Axis>();
        public ObservableCollection<Axis> YAxes { get; } = new ObservableCollection<Axis>();
        public ObservableCollection<Series> Series { get; } = new ObservableCollection<Series>();
        public ObservableCollection<SeriesLegend> Legends { get; } = new ObservableCollection<SeriesLegend>();
    }

    #endregion
}
