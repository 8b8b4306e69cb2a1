/*
 * Backs a XAML resource dictionary of icons. The dictionary is loaded once and flattened into a
 * static lookup, and each icon is exposed as a static property that reads its entry by key. The
 * static constructor builds a private instance, which runs InitializeComponent to load the XAML,
 * then converts it with the ToDictionary extension. Every property depends on that cache, so the
 * first access to any of them triggers the load.
 */
using DalroVio.Windows.Extensions;
using System.Collections.Generic;
using System.Windows;

namespace Armonia.DefaultSkin
{
#pragma warning disable 1591
    /// <summary>
    /// <seealso cref="IconImageStyle"/> code-behind
    /// </summary>
    public partial class IconImageStyle : ResourceDictionary
    {
        #region Fields
        /// <summary>
        /// Filled exactly once by the static constructor and only read afterwards; the keys use the
        /// default string comparer, so they must match the XAML keys exactly, including letter
        /// case.
        /// </summary>
        private readonly static Dictionary<string, object> m_cachedResources;
        #endregion

        #region Properties
        /// <summary>
        /// Each getter is a plain dictionary lookup that throws KeyNotFoundException if the XAML
        /// lacks that key; if loading the XAML fails, the first access throws
        /// TypeInitializationException and the type stays unusable for the rest of the application
        /// domain.
        /// </summary>
        public static object AddImage                { get { return m_cachedResources["AddImage"]; } }
        public static object AddNote                 { get { return m_cachedResources["AddNote"]; } }
        public static object AlignBottom             { get { return m_cachedResources["AlignBottom"]; } }
        public static object AlignCentersHorizontally{ get { return m_cachedResources["AlignCentersHorizontally"]; } }
        public static object AlignCentersVertically  { get { return m_cachedResources["AlignCentersVertically"];   } }
        public static object AlignLeft               { get { return m_cachedResources["AlignLeft"];               } }
        public static object AlignRight              { get { return m_cachedResources["AlignRight"];              } }
        public static object AlignTop                { get { return m_cachedResources["AlignTop"];                } }
        public static object Arrow                   { get { return m_cachedResources["Arrow"];                   } }
        /// <summary>
        /// Lower-case property names such as this one mirror their resource keys letter for letter,
        /// so the key string, not the property name, must stay in step with the XAML.
        /// </summary>
        public static object bold                    { get { return m_cachedResources["bold"];                    } }
        public static object BringForward            { get { return m_cachedResources["BringForward"];            } }
        public static object BringToFront            { get { return m_cachedResources["BringToFront"];            } }
        #region C
        public static object Cancel                  { get { return m_cachedResources["Cancel"]; } }
        public static object close                   { get { return m_cachedResources["close"]; } }
        public static object ClosedHand              { get { return m_cachedResources["ClosedHand"]; } }
        public static object color                   { get { return m_cachedResources["color"]; } }
        public static object Copy                    { get { return m_cachedResources["Copy"]; } }
        public static object Cut                     { get { return m_cachedResources["Cut"]; } }    
        #endregion
        #region D
        public static object details                 { get { return m_cachedResources["details"]; } }
        public static object DistributeHorizontally  { get { return m_cachedResources["DistributeHorizontally"]; } }
        public static object DistributeVertically    { get { return m_cachedResources["DistributeVertically"]; } }
        #endregion
        #region E
        public static object expandspace             { get { return m_cachedResources["expandspace"]; } }
        #endregion
        #region F
        public static object find                    { get { return m_cachedResources["find"]; } }
        public static object findnext                { get { return m_cachedResources["findnext"]; } }
        public static object fontcolor               { get { return m_cachedResources["fontcolor"]; } }
        public static object fontDecreasesize        { get { return m_cachedResources["fontDecreasesize"]; } }
        public static object fontdialog              { get { return m_cachedResources["fontdialog"]; } }
        public static object fontIncreasesize        { get { return m_cachedResources["fontIncreasesize"]; } }
        public static object fontscheme              { get { return m_cachedResources["fontscheme"]; } }
        #endregion
        #region H
        public static object HideWindows             { get { return m_cachedResources["HideWindows"]; } }
        public static object highlight               { get { return m_cachedResources["highlight"]; } }
        /// <summary>
        /// Lookups are by key alone, so the lettered regions only group the properties and have no
        /// effect on behaviour.
        /// </summary>
        public static object indent                  { get { return m_cachedResources["indent"]; } }
        public static object inserthyperlink         { get { return m_cachedResources["inserthyperlink"]; } }
        public static object inserttabcontrol        { get { return m_cachedResources["inserttabcontrol"]; } }
        public static object italic                  { get { return m_cachedResources["italic"]; } }
        #endregion
        #region L
        public static object linecolor               { get { return m_cachedResources["linecolor"]; } }
        public static object listBullets             { get { return m_cachedResources["listBullets"]; } }
        public static object listNumbered            { get { return m_cachedResources["listNumbered"]; } }
        public static object listNumberedTb          { get { return m_cachedResources["listNumberedTb"]; } }
        #endregion
        #region M
        public static object Models                  { get { return m_cachedResources["Models"]; } }
        #endregion
        #region N
        public static object New                     { get { return m_cachedResources["New"]; } }
        #endregion
        #region O
        public static object Open                    { get { return m_cachedResources["Open"]; } }
        public static object outdent                 { get { return m_cachedResources["outdent"]; } }
        #endregion
        #region P
        public static object Pan                     { get { return m_cachedResources["Pan"]; } }
        public static object Paste                   { get { return m_cachedResources["Paste"]; } }
        public static object pin                     { get { return m_cachedResources["pin"]; } }
        public static object PinWindows              { get { return m_cachedResources["PinWindows"]; } }
        public static object pointer                 { get { return m_cachedResources["pointer"]; } }
        public static object Print                   { get { return m_cachedResources["Print"]; } }
        public static object PrintPreview            { get { return m_cachedResources["PrintPreview"]; } }
        public static object pushpin                 { get { return m_cachedResources["pushpin"]; } }
        #endregion
        #region R
        public static object recolorpicture          { get { return m_cachedResources["recolorpicture"]; } }
        public static object RemoteEntities          { get { return m_cachedResources["RemoteEntities"]; } }
        public static object ruler                   { get { return m_cachedResources["ruler"]; } }
        #endregion
        #region S
        public static object Save                    { get { return m_cachedResources["Save"]; } }
        public static object SaveAs                  { get { return m_cachedResources["SaveAs"]; } }
        public static object SendBackward            { get { return m_cachedResources["SendBackward"]; } }
        public static object SendToBack              { get { return m_cachedResources["SendToBack"]; } }
        public static object ShowWindows             { get { return m_cachedResources["ShowWindows"]; } }
        public static object sortasc                 { get { return m_cachedResources["sortasc"]; } }
        public static object strikeout               { get { return m_cachedResources["strikeout"]; } }
        public static object subscript               { get { return m_cachedResources["subscript"]; } }
        public static object superscript             { get { return m_cachedResources["superscript"]; } }
        public static object SwitchWindows           { get { return m_cachedResources["SwitchWindows"]; } }
        public static object synchronizelist         { get { return m_cachedResources["synchronizelist"]; } }
        /// <summary>
        /// The only property whose name differs from its key: the underscore is not part of the
        /// key, and the lookup uses "System".
        /// </summary>
        public static object _System                 { get { return m_cachedResources["System"]; } }
        #endregion
        #region U
        public static object underline               { get { return m_cachedResources["underline"]; } }
        public static object undo                    { get { return m_cachedResources["undo"]; } }
        public static object unpin                   { get { return m_cachedResources["unpin"]; } }
        #endregion
        #region W
        public static object Window                  { get { return m_cachedResources["Window"]; } }
        public static object Windows                 { get { return m_cachedResources["Windows"]; } }
        #endregion
        #region Z
        public static object Zoom                    { get { return m_cachedResources["Zoom"]; } }
        public static object ZoomIn                  { get { return m_cachedResources["ZoomIn"]; } }
        /// <summary>
        /// The key is used exactly as it stands, and the XAML must define an entry with that exact
        /// spelling.
        /// </summary>
        public static object ZoomInOLD               { get { return m_cachedResources["ZoomInOLD"]; } }
        public static object ZoomOut                 { get { return m_cachedResources["ZoomOut"]; } }
        #endregion
        #endregion

        #region cTor
        /// <summary>
        /// Runs before the first access to any static member, builds a private instance, and
        /// flattens it with ToDictionary(true); from then on only the resulting dictionary is kept
        /// by this class.
        /// </summary>
        static IconImageStyle()
        {
            m_cachedResources = new IconImageStyle().ToDictionary(true);
        }
#pragma warning disable 0618
        /// <summary>
        /// Private so that only the static constructor can create an instance; InitializeComponent
        /// loads the XAML entries that the cache is built from, and warning 0618 for obsolete
        /// members stays suppressed from here to the end of the file.
        /// </summary>
        private IconImageStyle()
        {
            InitializeComponent();
        }
        #endregion
    } //clazz
#pragma warning restore 1591
} //ns
