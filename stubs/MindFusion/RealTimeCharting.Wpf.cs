// Plain stand-in for the commercial charting control: it holds only the members the Logs view calls.
// The chart keeps its axes and series but draws nothing.

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MindFusion.RealTimeCharting.Wpf
{
    /// <summary>
    /// Holds the chart's settings and data as plain properties that only store what is set, so
    /// axis, series and chart values change nothing on screen, unlike the real control, which lays
    /// out and scales from them. Points added to a series' Data list are only kept, and the axis
    /// passed to Series is stored but never read.
    /// </summary>
    public enum ScatterType
    {
        PointLine
    }

    public class Axis
    {
        public double Origin { get; set; }
        public double Length { get; set; }
        public double Interval { get; set; }
        public string Title { get; set; }
        public double TitleRotationAngle { get; set; }
        public double TitleOffset { get; set; }
        public double TickLength { get; set; }
        public string LabelFormat { get; set; }
        public IFormatProvider LabelFormatProvider { get; set; }
        public bool PinLabels { get; set; }
        public HorizontalAlignment LabelHorizontalAlignment { get; set; }
        public FontFamily LabelFontFamily { get; set; }
        public FontFamily TitleFontFamily { get; set; }
        public Brush LabelBrush { get; set; }
        public Brush TitleBrush { get; set; }
        public Brush Background { get; set; }
        public Visibility Visibility { get; set; }
    }

    public class Series
    {
        private Axis yAxis;

        public Series(Axis yAxis)
        {
            this.yAxis = yAxis;
        }

        public List<Point> Data { get; } = new List<Point>();
        public Brush Stroke { get; set; }
        public Brush Fill { get; set; }
        public string Title { get; set; }
        public FontFamily TitleFontFamily { get; set; }
        public double TitleFontSize { get; set; }
        public ScatterType ScatterType { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class RealTimeChart : Control
    {
        public Axis XAxis { get; } = new Axis();
        public List<Axis> YAxisCollection { get; } = new List<Axis>();
        public List<Axis> Y2AxisCollection { get; } = new List<Axis>();
        public List<Series> SeriesCollection { get; } = new List<Series>();
        public string TitleText { get; set; }
        public FontFamily TitleFontFamily { get; set; }
        public double FrameLeftThickness { get; set; }
        public double FrameRightThickness { get; set; }
        public double LegendWidth { get; set; }
        public double LegendHeight { get; set; }
        public Orientation LegendOrientation { get; set; }
        public bool ShowLegend { get; set; }
        public double MajorGridSizeX { get; set; }
        public double MajorGridSizeY { get; set; }
        public double MinorGridSizeX { get; set; }
        public bool FastScrollMode { get; set; }
        public bool ShowFallbackTooltip { get; set; }
        public Visibility TooltipVisibility { get; set; }

        /// <summary>
        /// Nothing is drawn, so there is no cache to clear.
        /// </summary>
        public void ClearCache()
        {
        }

        /// <summary>
        /// Nothing is drawn, so there is nothing to commit.
        /// </summary>
        public void Commit()
        {
        }

        /// <summary>
        /// Nothing is drawn, so there is nothing to commit.
        /// </summary>
        public void Commit(double position)
        {
        }
    }
}
