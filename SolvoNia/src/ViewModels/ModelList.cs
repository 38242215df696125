/*
 * Plain record of five settable auto-properties with no logic or validation; whatever is assigned,
 * including null strings, is stored as given.
 */
using System;
using System.Xml.Serialization;
using SolvoNia.Models;
using SolvoNia.Models.Common;
using SolvoNia.Models.Info;
using SolvoNia.Communication;


namespace SolvoNia.ViewModels
{
    public class ModelList
    {
        public int ID { get; set; }
        public string Size { get; set; }
        public int Swash { get; set; }
        public int SizeBlade { get; set; }
        public string Type { get; set; }
    }
}
