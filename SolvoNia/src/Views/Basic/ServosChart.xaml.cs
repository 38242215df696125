/*
 * A window lists servo models read from an embedded CSV resource in a DataGrid. Double-clicking a
 * row writes that servo's ID into the BrainViewModel's cyclic servo settings when the window was
 * opened with the cyclic list resource, and into the tail servo settings for any other resource.
 * It then sets DialogResult to true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Reflection;
using Microsoft.Win32;
using System.IO;
using SolvoNia.ViewModels;

namespace SolvoNia.Views.Basic
{
    /// <summary>
    /// One CSV line as Brand;Model;Frequence1;Frequence2;ID, bound as a DataGrid row.
    /// </summary>
    public class ServosChartType
    {
        public string Brand { get; set; }
        public string Model { get; set; }
        public int Frequence1 { get; set; }
        public int Frequence2 { get; set; }
        public int ID { get; set; }
    }

    /// <summary>
    /// Logica di interazione per ServosChart.xaml
    /// </summary>
    public partial class ServosChart : Window
    {
        private string _filename = "";
        private BrainViewModel _brain;

        public ServosChart(string FileName,BrainViewModel brain, string sTitle)
        {
            InitializeComponent();

            // LoadGrid uses the parameter, so it does not depend on _filename being assigned
            // first.
            LoadGrid(FileName);
            _filename = FileName;
            _brain = brain;

            this.Title = this.Title + " - " + sTitle;
        }

        private void LoadGrid(string FileName)
        {
            List<ServosChartType> servoTypes = new List<ServosChartType>();
            servoTypes.Clear();
            
            // FileName must be the full manifest resource name, matching exactly.
            using (Stream fileStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(FileName))
            {
                using (StreamReader reader = new StreamReader(fileStream))
                {
                    // Splitting only on '\n' leaves a trailing '\r' in the ID field;
                    // Convert.ToInt32 accepts it as trailing whitespace.
                    string[] lines = reader.ReadToEnd().Split('\n');
                    // The last element is skipped: "a\nb\n" splits into three pieces with upper
                    // bound 2, so i runs 0 to 1 and the empty piece is ignored.
                    for (int i = 0; i <= lines.GetUpperBound(0) - 1; i++)
                    {
                        // Each line needs at least five fields, and fields three to five must be
                        // integers or the conversion throws.
                        string[] type = lines[i].Split(';');
                        servoTypes.Add(new ServosChartType() { Brand = type[0], Model = type[1], Frequence1 = Convert.ToInt32(type[2]), Frequence2 = Convert.ToInt32(type[3]), ID = Convert.ToInt32(type[4]) });
                    }

                    DataGrid1.ItemsSource = servoTypes;
                    DataGrid1.Items.Refresh();
                }
            }
        }            

        private void DataGrid1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DataGrid1.SelectedItem == null) return;
            ServosChartType servo = (ServosChartType)DataGrid1.SelectedItem;

            // Exact comparison with the cyclic list resource name decides which servo is set.
            if (_filename == "SolvoNia.File.CyclicServoList.csv")
                {
                    _brain.Common.Servos.SetCyclicServoType(servo.ID);
                    _brain.Common.Servos.CyclicServoType = (ushort)servo.ID;
                    // For a Tandem model, the tail servo is reset to neutral 1520 with throws of
                    // 700 each way, and takes the cyclic servo frequency.
                    if (_brain.ModelType == ModelType.Tandem)
                    {
                        _brain.Common.Servos.TailServoIcon = 0;
                        _brain.Common.Servos.TailServo.Neutral = 1520;
                        _brain.Common.Servos.TailServo.ThrowPos = 700;
                        _brain.Common.Servos.TailServo.ThrowNeg = 700;
                        _brain.Common.Servos.TailServoFrequency = _brain.Common.Servos.CyclicServosFrequency;
                    }
                }
                else
                {
                    _brain.Common.Servos.SetTailServoType(servo.ID);
                    _brain.Common.Servos.TailServoType = (ushort)servo.ID;
                }
            
            DialogResult = true;
        }

    }
}
