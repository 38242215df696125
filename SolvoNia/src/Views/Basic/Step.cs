/*
 * Holds one wizard step's data, fixed at construction and exposed through read-only properties. On
 * each read, the image name is inserted into a normal or active resource path.
 */
using System.Windows.Controls;

using System.CodeDom.Compiler;
using System.Windows.Markup;
using System.Windows;

namespace SolvoNia.Views.Basic
{
    public class Step
    {
        private readonly string _imagePath;
        private readonly UserControl _control;
        private readonly string _explanation;
        private readonly string _title;

        /// <summary>
        /// {0} takes the constructor's image name, so "3" yields ".../wizard bar/normal/3.png".
        /// </summary>
        private const string NormalFormat = "/SolvoNia;component/Image/icon/wizard bar/normal/{0}.png";
        private const string ActiveFormat = "/SolvoNia;component/Image/icon/wizard bar/active/{0}.png";

        public Step(string imagePath, UserControl control, string explanation, string title)
        {
            _imagePath = imagePath;
            _control = control;

            // Checked once here, so a later change to isUnitVisible never alters an already built
            // step; the non-short-circuit & evaluates both comparisons.
            if (FunitSelect.isUnitVisible == Visibility.Hidden & title == "Step10")
                _explanation = "Empty";
            else
                _explanation = explanation;

            _title = title;
        }

        public string Explanation { get { return _explanation; } }

        public UserControl Control { get { return _control; } }

        public string ImagePath { get { return string.Format(NormalFormat, _imagePath); } }

        public string ActiveImagePath { get { return string.Format(ActiveFormat, _imagePath); } }

        public string Title { get { return _title; } }
    }
}
