/*
 * Holds a note's text, font, color, alignment and border-shape settings as nineteen editable
 * components and moves them to and from a status registry. The constructor creates each component
 * with its default, and GetComponents lists them after the base class's components. GetStatus
 * writes each one under its component name, and InnerSetStatus reads the registry back, parsing
 * each entry and falling back to a default for most unparsable ones. BackgroundColor,
 * ForegroundColor and Text must be present in the registry; most other keys are optional.
 */
using DalroVio.Audio.Common.Windows.Interfaces;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Extensions;
using System.Collections.Generic;
using System.ComponentModel;
using DalroVio.Entities.Interfaces;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Models.GraphicComponents
{
    /// <summary>
    /// Note entity from <see cref="DalroVio.Audio.Models.GraphicComponents.NoteModel"/>.
    /// </summary>
    public class NoteEntity : BaseGraphicComponentEntity, INoteEntity
    {
        #region Private members

        /// <summary>
        /// Initial FontSize, and also the value InnerSetStatus uses when a stored size does not
        /// parse or is not positive.
        /// </summary>
        private static readonly int DEFAULT_FONT_SIZE = 11;

        /// <summary>
        /// Family name used only to build the initial FontFamily; restored notes take the name
        /// stored in the registry.
        /// </summary>
        private static readonly string DEUFALT_FONT_FAMILY = "Segoe UI";

        #endregion

        #region Properties (Interface Only)

        /// <summary>
        /// Gets BackgroundColor component instance.
        /// </summary>
        public IEditableComponent<Color> BackgroundColor { get; private set; }

        /// <summary>
        /// Gets ForegroundColor component instance.
        /// </summary>
        public IEditableComponent<Color> ForegroundColor { get; private set; }

        /// <summary>
        /// Gets Text component instance.
        /// </summary>
        public IEditableComponent<string> Text { get; private set; }

        /// <summary>
        /// Gets FontFamily component instance.
        /// </summary>
        public IEditableComponent<FontFamily> FontFamily { get; private set; }

        /// <summary>
        /// Gets FontWeight component instance.
        /// </summary>
        public IEditableComponent<FontWeight> FontWeight { get; private set; }

        /// <summary>
        /// Gets the FontSize component instance.
        /// </summary>
        public IEditableComponent<int> FontSize { get; private set; }

        /// <summary>
        /// Gets Bold component instance.
        /// </summary>
        public IEditableComponent<bool> Bold { get; private set; }

        /// <summary>
        /// Gets Italic component instance.
        /// </summary>
        public IEditableComponent<bool> Italic { get; private set; }

        /// <summary>
        /// Gets Underline component instance.
        /// </summary>
        public IEditableComponent<bool> Underline { get; private set; }

        /// <summary>
        /// Gets Opacity component instance.
        /// </summary>
        public IEditableComponent<double> Opacity { get; private set; }

        /// <summary>
        /// Gets the text angle position component instance.
        /// </summary>
        public IEditableComponent<double> TextRotateAngle { get; private set; }

        /// <summary>
        /// Gets the component total margin of each text in pixels.
        /// </summary>
        public IEditableComponent<double> TextMargin { get; private set; }

        /// <summary>
        /// Gets the note horizontal alignment component instance.
        /// </summary>
        public IEditableComponent<HorizontalAlignment> TextHorizontalAlignment { get; private set; }

        /// <summary>
        /// Gets the note vertical alignment component instance.
        /// </summary>
        public IEditableComponent<VerticalAlignment> TextVerticalAlignment { get; private set; }

        /// <summary>
        /// Gets the component instance for border color of this note entity.
        /// </summary>
        public IEditableComponent<Color> BorderBrush { get; private set; }

        /// <summary>
        /// Gets the component instance for the radius of border corner of this note entity.
        /// </summary>
        public IEditableComponent<int> CornerRadius { get; private set; }

        /// <summary>
        /// Gets the component instance of line a width of this border.
        /// </summary>
        public IEditableComponent<double> StrokeThickness { get; private set; }

        /// <summary>
        /// Gets the component instance of type of shape in this note entity.
        /// </summary>
        public IEditableComponent<ShapeType> ShapeType { get; private set; }

        /// <summary>
        /// Gets the component instance of StrokeDashArray of this note entity.
        /// </summary>
        public IEditableComponent<double?> StrokeDashArray { get; private set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Construct a new instance of <see cref="NoteEntity"/>.
        /// </summary>
        /// <param name="model">An instance of the associated model. Mustn't be null.</param>
        /// <param name="id">Identifier of this instance (or null for auto-id assignment).</param> 
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public NoteEntity(IEntityModel model, Guid? id)
            : base(model, id)
        {
            //BORDER
            BackgroundColor = new EditableComponent<Color>(this, new StateDetails<Color>(Colors.White)) { Name = "BackgroundColor" };
            
            //BORDER FOREGROUND COLOR
            ForegroundColor = new EditableComponent<Color>(this, new StateDetails<Color>(Colors.Black)) { Name = "ForegroundColor" };

            //NOTE
            Text = new EditableComponent<string>(this, new StateDetails<string>(string.Empty)) { Name = "Text" };

            // GetStatus stores the family by its Source name, and InnerSetStatus rebuilds a
            // FontFamily from that name.
            FontFamily = new EditableComponent<FontFamily>(this, new StateDetails<FontFamily>(new FontFamily(DEUFALT_FONT_FAMILY))) { Name = "FontFamily" };
            // The default weight is written out via ToString; on restore only "Normal", "Regular",
            // "Bold" and "Thin" are recognised, and any other name leaves the current weight unchanged.
            FontWeight = new EditableComponent<FontWeight>(this, new StateDetails<FontWeight>(default(System.Windows.FontWeight))) { Name = "FontWeight" };
            FontSize = new EditableComponent<int>(this, new StateDetails<int>(DEFAULT_FONT_SIZE)) { Name = "FontSize" };
            // Bold, Italic and Underline take their initial state from BooleanStateDetails instead
            // of an explicit value.
            Bold = new EditableComponent<bool>(this, new BooleanStateDetails()) { Name = "Bold" };
            Italic = new EditableComponent<bool>(this, new BooleanStateDetails()) { Name = "Italic" };
            Underline = new EditableComponent<bool>(this, new BooleanStateDetails()) { Name = "Underline" };
            // Opacity 1, angle 0 and margin 0 match the values InnerSetStatus falls back to when
            // those entries do not parse.
            Opacity = new EditableComponent<double>(this, new StateDetails<double>(1)) { Name = "Opacity" };
            TextRotateAngle = new EditableComponent<double>(this, new StateDetails<double>(0)) { Name = "TextRotateAngle" };
            TextMargin = new EditableComponent<double>(this, new StateDetails<double>(0)) { Name = "TextMargin" };
            // Both alignments start centered and are stored in the registry as their integer
            // values.
            TextHorizontalAlignment = new EditableComponent<HorizontalAlignment>(this, new EnumerableStateDetails<HorizontalAlignment>(HorizontalAlignment.Center)) { Name = "TextHorizontalAlignment" };
            TextVerticalAlignment = new EditableComponent<VerticalAlignment>(this, new EnumerableStateDetails<VerticalAlignment>(VerticalAlignment.Center)) { Name = "TextVerticalAlignment" };
           
            // Null means no dash value; it is stored as null and restored as null, as is any entry
            // that does not parse as a double.
            StrokeDashArray = new EditableComponent<double?>(this, new StateDetails<double?>(null)) { Name = "StrokeDashArray" };
            StrokeThickness = new EditableComponent<double>(this, new StateDetails<double>(1)) { Name = "StrokeThickness" };
            //BORDER
            BorderBrush = new EditableComponent<Color>(this, new StateDetails<Color>(Colors.White)) { Name = "BorderBrush" };
            // Rectangle is also the shape InnerSetStatus applies for a missing or unknown
            // ShapeType entry, and white is the border color it applies when BorderBrush is
            // absent.
            ShapeType = new EditableComponent<ShapeType>(this, new EnumerableStateDetails<ShapeType>(DalroVio.Entities.Enums.ShapeType.Rectangle)) { Name = "ShapeType" };
            CornerRadius = new EditableComponent<int>(this, new StateDetails<int>(0)) { Name = "CornerRadius" };
        }

        #endregion


        #region Overridden methods

        /// <inheritdoc />
        protected override IEnumerable<IComponent> GetComponents()
        {
            // The base class's components are yielded first, then each of the nineteen note
            // components once; a component added in the constructor needs its own yield here to be
            // listed.
            foreach (var _baseComponent in base.GetComponents())
            {
                yield return _baseComponent;
            }

            yield return ForegroundColor;
            yield return Text;
            yield return BackgroundColor;
            yield return FontFamily;
            yield return FontWeight;
            yield return FontSize;
            yield return Bold;
            yield return Italic;
            yield return Underline;           
            yield return Opacity;
            yield return TextHorizontalAlignment;
            yield return TextVerticalAlignment;
            yield return TextRotateAngle;
            yield return TextMargin;          
            yield return StrokeDashArray;
            yield return ShapeType;
            yield return StrokeThickness;
            yield return CornerRadius;
            yield return BorderBrush;
        }


        /// <inheritdoc />
        protected override string GetContainerName()
        {
            return "NOTE_ENTITY";
        }

        /// <inheritdoc />
        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
        {
            // Values are stored in mixed forms: colors, font weight and shape type as strings, the
            // font family as its Source name, alignments as integers, and the rest as raw values.
            // InnerSetStatus parses each form back.
            var _status = new BaseStatus();

            _status.Registry["BackgroundColor"] = BackgroundColor.EditableState.ToString();
            _status.Registry["ForegroundColor"] = ForegroundColor.EditableState.ToString();
            _status.Registry["Text"] = Text.EditableState;            
            _status.Registry["FontFamily"] = FontFamily.EditableState.Source;
            _status.Registry["FontWeight"] = FontWeight.EditableState.ToString();
            _status.Registry["FontSize"] = FontSize.EditableState;
            _status.Registry["Bold"] = Bold.EditableState;
            _status.Registry["Italic"] = Italic.EditableState;
            _status.Registry["Underline"] = Underline.EditableState;            
            _status.Registry["Opacity"] = Opacity.EditableState;
            _status.Registry["TextRotateAngle"] = TextRotateAngle.EditableState;
            _status.Registry["TextMargin"] = TextMargin.EditableState;
            _status.Registry["TextHorizontalAlignment"] = (int)TextHorizontalAlignment.EditableState;
            _status.Registry["TextVerticalAlignment"] = (int)TextVerticalAlignment.EditableState;            
            // IsSpeakerSide is written here and read back in InnerSetStatus.
            _status.Registry["IsSpeakerSide"] = IsSpeakerSide;

            // The designer box entries are added between the text settings and the border
            // settings; InnerSetStatus passes the same registry to SetDesignerBoxItemStatus.
            FillDesignerBoxItemStatus(_status);

            _status.Registry["StrokeDashArray"] = StrokeDashArray.EditableState;
            // ShapeType is stored by its enum name, which InnerSetStatus matches against the six
            // names it knows.
            _status.Registry["ShapeType"] = ShapeType.EditableState.ToString();
            _status.Registry["StrokeThickness"] = StrokeThickness.EditableState;
            _status.Registry["CornerRadius"] = CornerRadius.EditableState;
            _status.Registry["BorderBrush"] = BorderBrush.EditableState.ToString();

            return _status;
        }

        /// <inheritdoc />
        protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            //BORDER BACKGROUND COLOR
            Color _convertedColor;
            // BackgroundColor, ForegroundColor and Text are read without a key check, so the
            // registry must hold all three. Colors come back through the WPF ColorConverter from
            // the string Color.ToString wrote, e.g. #FFFFFFFF for white, and the fallback color
            // applies only when the converter returns null. Text is taken with as string, so a
            // non-string value gives null.
            _convertedColor = (Color)(ColorConverter.ConvertFromString(status.Registry["BackgroundColor"].ToString()) ?? Colors.White);
            this.BackgroundColor.EditableState = _convertedColor;

            //BORDER FOREGROUND COLOR
            _convertedColor = (Color)(ColorConverter.ConvertFromString(status.Registry["ForegroundColor"].ToString()) ?? Colors.Black);
            this.ForegroundColor.EditableState = _convertedColor;

            //NOTE TEXT
            Text.EditableState = status.Registry["Text"] as string;


            // The designer box entries are read back here from the same registry that GetStatus
            // filled.
            SetDesignerBoxItemStatus(status);

            // IsSpeakerSide changes only when TryGetValue succeeds; otherwise the current value
            // stays.
            if (status.Registry.TryGetValue("IsSpeakerSide", out bool isSpeakerSide))
                IsSpeakerSide = isSpeakerSide;

            // From here on, an absent key leaves that component unchanged. ShapeType and
            // BorderBrush are the exceptions and are reset to Rectangle and white.
            if (status.Registry.ContainsKey("FontFamily"))
            {
                FontFamily.EditableState = new FontFamily(status.Registry["FontFamily"].ToString());
            }

            if (status.Registry.ContainsKey("FontWeight"))
            {
                switch (status.Registry["FontWeight"].ToString())
                {
                    case "Normal":
                    case "Regular":
                        FontWeight.EditableState = System.Windows.FontWeights.Regular;
                        break;
                    case "Bold":
                        FontWeight.EditableState = System.Windows.FontWeights.Bold;
                        break;
                    case "Thin":
                        FontWeight.EditableState = System.Windows.FontWeights.Thin;
                        break;
                }
            }

            if (status.Registry.ContainsKey("FontSize"))
            {
                int _fontSize;
                // A failed parse leaves _fontSize at 0, so "abc", "0" or "-3" all restore size 11,
                // while "14" restores 14.
                int.TryParse(status.Registry["FontSize"].ToString(), out _fontSize);

                FontSize.EditableState = _fontSize > 0 ? _fontSize : DEFAULT_FONT_SIZE;
            }

            if (status.Registry.ContainsKey("Bold"))
            {
                bool _isBold;
                // The stored bool is parsed from its text, so "True" or "true" gives true, and
                // "False" or anything unparsable such as "yes" gives false.
                Bold.EditableState = bool.TryParse(status.Registry["Bold"].ToString(), out _isBold) && _isBold;
            }

            if (status.Registry.ContainsKey("Italic"))
            {
                bool _isItalic;
                Italic.EditableState = bool.TryParse(status.Registry["Italic"].ToString(), out _isItalic) && _isItalic;
            }

            if (status.Registry.ContainsKey("Underline"))
            {
                bool _isUnderline;
                Underline.EditableState = bool.TryParse(status.Registry["Underline"].ToString(), out _isUnderline) && _isUnderline;
            }

            if (status.Registry.ContainsKey("Opacity"))
            {
                double _value;
                // Unparsable Opacity falls back to 1, and unparsable TextRotateAngle or TextMargin
                // below fall back to 0.
                Opacity.EditableState = double.TryParse(status.Registry["Opacity"].ToString(), out _value) ? _value : 1;
            }

            if (status.Registry.ContainsKey("TextRotateAngle"))
            {
                double _value;
                TextRotateAngle.EditableState = double.TryParse(status.Registry["TextRotateAngle"].ToString(), out _value) ? _value : 0;
            }

            if (status.Registry.ContainsKey("TextMargin"))
            {
                double _value;
                TextMargin.EditableState = double.TryParse(status.Registry["TextMargin"].ToString(), out _value) ? _value : 0;
            }

            if (status.Registry.ContainsKey("TextHorizontalAlignment"))
            {
                // Enum.ToObject converts the integer GetStatus stored into the alignment enum, so
                // the entry must be an integral value; a name string is not accepted here.
                TextHorizontalAlignment.EditableState = (HorizontalAlignment)Enum.ToObject(typeof(HorizontalAlignment), status.Registry["TextHorizontalAlignment"]);
            }

            if (status.Registry.ContainsKey("TextVerticalAlignment"))
            {
                TextVerticalAlignment.EditableState = (VerticalAlignment)Enum.ToObject(typeof(VerticalAlignment), status.Registry["TextVerticalAlignment"]);
            }

            //BORDER
            if (status.Registry.ContainsKey("Border"))
            {
                // A Border flag, when present, takes precedence over StrokeThickness: true sets
                // thickness 1, while false or an unparsable flag sets 0.
                bool _border;
                bool.TryParse(status.Registry["Border"].ToString(), out _border);
                if (_border)
                {
                    StrokeThickness.EditableState = 1;
                }
                else
                {
                    StrokeThickness.EditableState = 0;
                }
            }
            else if (status.Registry.ContainsKey("StrokeThickness"))
            {
                double _strokeThickness;
                // An unparsable StrokeThickness leaves _strokeThickness at 0, so thickness 0 is
                // restored.
                double.TryParse(status.Registry["StrokeThickness"].ToString(), out _strokeThickness);
                StrokeThickness.EditableState = _strokeThickness;
            }

            if (status.Registry.ContainsKey("StrokeDashArray"))
            {
                double _strokeDashArray;
                // A null entry becomes an empty string, which fails to parse, so null comes back
                // as null; a stored 4 restores 4.
                if (double.TryParse(status.Registry["StrokeDashArray"]?.ToString() ?? "", out _strokeDashArray))
                {
                    StrokeDashArray.EditableState = _strokeDashArray;
                }
                else
                {
                    StrokeDashArray.EditableState = null;
                }
            }

            //BORDER
            if (status.Registry.ContainsKey("ShapeType"))
            {
                // Matching is on the enum name GetStatus wrote; any other text falls to Rectangle.
                switch (status.Registry["ShapeType"].ToString())
                {
                    case "Rectangle":
                        ShapeType.EditableState = DalroVio.Entities.Enums.ShapeType.Rectangle;
                        break;
                    case "Arrow":
                        ShapeType.EditableState = DalroVio.Entities.Enums.ShapeType.Arrow;
                        break;
                    case "Bubble":
                        ShapeType.EditableState = DalroVio.Entities.Enums.ShapeType.Bubble;
                        break;
                    case "Ellipse":
                        ShapeType.EditableState = DalroVio.Entities.Enums.ShapeType.Ellipse;
                        break;
                    case "Line":
                        ShapeType.EditableState = DalroVio.Entities.Enums.ShapeType.Line;
                        break;
                    case "Triangle":
                        ShapeType.EditableState = DalroVio.Entities.Enums.ShapeType.Triangle;
                        break;
                    default:
                        ShapeType.EditableState = DalroVio.Entities.Enums.ShapeType.Rectangle;
                        break;
                }
            }

            //BORDER
            else
            {
                ShapeType.EditableState = DalroVio.Entities.Enums.ShapeType.Rectangle;
            }

            if (status.Registry.ContainsKey("CornerRadius"))
            {
                int _cornerRadius;
                // An unparsable CornerRadius leaves _cornerRadius at 0, which is then applied.
                int.TryParse(status.Registry["CornerRadius"].ToString(), out _cornerRadius);
                CornerRadius.EditableState = _cornerRadius;
            }

            // BorderBrush is read as a string through TryGetValue and converted like the other
            // colors; when it is absent, white is applied.
            if (status.Registry.TryGetValue("BorderBrush", out string _borderBrushString))
            {
                this.BorderBrush.EditableState = (Color)(ColorConverter.ConvertFromString(_borderBrushString) ?? Colors.White);
            }
            else
            {
                this.BorderBrush.EditableState = Colors.White;
            }
        }

        #endregion
    }
}
