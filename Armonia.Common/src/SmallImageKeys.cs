/*
 * Exposes one ComponentResourceKey per small image, so XAML and code can look up each image
 * resource through a single shared key object. Each key pairs an owner type with a resource id
 * built from RESOURCE_ID_PREFIX and the image name. The static readonly fields are built once when
 * the class is initialized, and each property just returns its field. A resource dictionary entry
 * declared with the same owner type and resource id matches a key, because ComponentResourceKey
 * compares both parts for equality. Adding an image means adding a field, a property and a
 * matching dictionary entry.
 */
using System.Windows;

namespace Armonia.Common
{
    public static class SmallImageKeys
    {
        /// <summary>
        /// Being const, its text is copied into every assembly that reads it at compile time, so a
        /// change here needs those callers rebuilt; it equals the prefix below without the trailing
        /// underscore.
        /// </summary>
        public const string COMMON_RESOURCE_ID = "IMAGE_16x16";
        /// <summary>
        /// Each id below is this prefix followed by the image name, so Save yields
        /// "IMAGE_16x16_Save"; a matching resource must repeat that full id, since ids compare as
        /// whole, case-sensitive strings.
        /// </summary>
        public const string RESOURCE_ID_PREFIX = "IMAGE_16x16_";
        /// <summary>
        /// Returns the cached field rather than a new key, so repeated reads from code or x:Static
        /// get the same instance; a fresh key with the same type and id would still compare equal.
        /// </summary>
        public static ComponentResourceKey Entities
        {
            get { return m_Entities; }
        }
        public static ComponentResourceKey Models
        {
            get { return m_Models; }
        }
        public static ComponentResourceKey RemoteEntities
        {
            get { return m_RemoteEntities; }
        }
        public static ComponentResourceKey EntityDetails
        {
            get { return m_EntityDetails; }
        }
        /// <summary>
        /// Window and Windows differ by one letter, giving the distinct ids "IMAGE_16x16_Window"
        /// and "IMAGE_16x16_Windows", so they must map to two separate resources.
        /// </summary>
        public static ComponentResourceKey Window
        {
            get { return m_Window; }
        }
        public static ComponentResourceKey Windows
        {
            get { return m_Windows; }
        }
        public static ComponentResourceKey ShowWindows
        {
            get { return m_ShowWindows; }
        }
        public static ComponentResourceKey HideWindows
        {
            get { return m_HideWindows; }
        }
        /// <summary>
        /// A key holds no image itself; when no entry matches, FindResource throws and
        /// TryFindResource returns null, so the caller's choice of lookup decides what a missing
        /// image does.
        /// </summary>
        public static ComponentResourceKey New
        {
            get { return m_New; }
        }
        public static ComponentResourceKey Open
        {
            get { return m_Open; }
        }
        public static ComponentResourceKey Save
        {
            get { return m_Save; }
        }
        public static ComponentResourceKey SaveAs
        {
            get { return m_SaveAs; }
        }
        public static ComponentResourceKey Print
        {
            get { return m_Print; }
        }
        public static ComponentResourceKey PrintPreview
        {
            get { return m_PrintPreview; }
        }
        /// <summary>
        /// If a key is referenced from XAML through DynamicResource, it is resolved again when the
        /// matching dictionary entry changes; StaticResource resolves it once at load.
        /// </summary>
        public static ComponentResourceKey Copy
        {
            get { return m_Copy; }
        }
        public static ComponentResourceKey Paste
        {
            get { return m_Paste; }
        }
        public static ComponentResourceKey Cut
        {
            get { return m_Cut; }
        }
        public static ComponentResourceKey Clone
        {
            get { return m_Clone; }
        }
        public static ComponentResourceKey SwitchWindows
        {
            get { return m_SwitchWindows; }
        }
        public static ComponentResourceKey CloseWindows
        {
            get { return m_CloseWindows; }
        }
        public static ComponentResourceKey ShowAllDetails
        {
            get { return m_ShowAllDetails; }
        }
        public static ComponentResourceKey HideAllDetails
        {
            get { return m_HideAllDetails; }
        }
        public static ComponentResourceKey PinWindows
        {
            get { return m_PinWindows; }
        }
        public static ComponentResourceKey UnpinWindows
        {
            get { return m_UnpinWindows; }
        }
        public static ComponentResourceKey ZoomIn
        {
            get { return m_ZoomIn; }
        }
        public static ComponentResourceKey ZoomOut
        {
            get { return m_ZoomOut; }
        }
        public static ComponentResourceKey Remove
        {
            get { return m_Remove; }
        }
        public static ComponentResourceKey BringForward
        {
            get { return m_BringForward; }
        }
        public static ComponentResourceKey BringToFront
        {
            get { return m_BringToFront; }
        }
        public static ComponentResourceKey SendBackward
        {
            get { return m_SendBackward; }
        }
        public static ComponentResourceKey SendToBack
        {
            get { return m_SendToBack; }
        }
        /// <summary>
        /// Alignment and distribution keys follow the same pattern, so AlignVerticalCenters maps to
        /// "IMAGE_16x16_AlignVerticalCenters".
        /// </summary>
        public static ComponentResourceKey AlignLeft
        {
            get { return m_AlignLeft; }
        }
        public static ComponentResourceKey AlignRight
        {
            get { return m_AlignRight; }
        }
        public static ComponentResourceKey AlignBottom
        {
            get { return m_AlignBottom; }
        }
        public static ComponentResourceKey AlignTop
        {
            get { return m_AlignTop; }
        }
        public static ComponentResourceKey AlignVerticalCenters
        {
            get { return m_AlignVerticalCenters; }
        }
        public static ComponentResourceKey AlignHorizontalCenters
        {
            get { return m_AlignHorizontalCenters; }
        }
        public static ComponentResourceKey DistributeVertically
        {
            get { return m_DistributeVertically; }
        }
        public static ComponentResourceKey DistributeHorizontally
        {
            get { return m_DistributeHorizontally; }
        }
        /// <summary>
        /// These initializers run once, in declaration order, during type initialization, which
        /// finishes before any getter above can return. The consts they read are folded in at
        /// compile time, so their position relative to the consts does not matter.
        /// </summary>
        private static readonly ComponentResourceKey m_Entities = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}Entities");
        /// <summary>
        /// The owner type's assembly is the one WPF searches for theme-level resources
        /// (themes/generic.xaml) when no ordinary dictionary supplies the key.
        /// </summary>
        private static readonly ComponentResourceKey m_Models = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}Models");
        private static readonly ComponentResourceKey m_RemoteEntities = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}RemoteEntities");
        private static readonly ComponentResourceKey m_EntityDetails = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}EntityDetails");
        private static readonly ComponentResourceKey m_Window = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}Window");
        private static readonly ComponentResourceKey m_Windows = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}Windows");
        private static readonly ComponentResourceKey m_ShowWindows = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}ShowWindows");
        private static readonly ComponentResourceKey m_HideWindows = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}HideWindows");
        private static readonly ComponentResourceKey m_New = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}New");
        private static readonly ComponentResourceKey m_Open = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}Open");
        /// <summary>
        /// Save and SaveAs produce "IMAGE_16x16_Save" and "IMAGE_16x16_SaveAs"; keys compare whole
        /// ids, so one never matches the other's resource.
        /// </summary>
        private static readonly ComponentResourceKey m_Save = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}Save");
        private static readonly ComponentResourceKey m_SaveAs = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}SaveAs");
        private static readonly ComponentResourceKey m_Print = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}Print");
        private static readonly ComponentResourceKey m_PrintPreview = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}PrintPreview");
        private static readonly ComponentResourceKey m_Copy = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}Copy");
        private static readonly ComponentResourceKey m_Paste = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}Paste");
        private static readonly ComponentResourceKey m_Cut = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}Cut");
        private static readonly ComponentResourceKey m_Clone = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}Clone");
        private static readonly ComponentResourceKey m_SwitchWindows = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}SwitchWindows");
        private static readonly ComponentResourceKey m_CloseWindows = new ComponentResourceKey(typeof(ImageKeys), $"{RESOURCE_ID_PREFIX}CloseWindows");
        private static readonly ComponentResourceKey m_ShowAllDetails = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}ShowAllDetails");
        private static readonly ComponentResourceKey m_HideAllDetails = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}HideAllDetails");
        private static readonly ComponentResourceKey m_PinWindows = new ComponentResourceKey(typeof(ImageKeys), $"{RESOURCE_ID_PREFIX}PinWindows");
        private static readonly ComponentResourceKey m_UnpinWindows = new ComponentResourceKey(typeof(ImageKeys), $"{RESOURCE_ID_PREFIX}UnpinWindows");
        /// <summary>
        /// Renaming the suffix here without renaming the dictionary entry leaves the key unmatched;
        /// the property name plays no part in the lookup.
        /// </summary>
        private static readonly ComponentResourceKey m_ZoomIn = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}ZoomIn");
        private static readonly ComponentResourceKey m_ZoomOut = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}ZoomOut");
        private static readonly ComponentResourceKey m_Remove = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}Remove");
        private static readonly ComponentResourceKey m_BringForward = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}BringForward");
        private static readonly ComponentResourceKey m_BringToFront = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}BringToFront");
        private static readonly ComponentResourceKey m_SendBackward = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}SendBackward");
        private static readonly ComponentResourceKey m_SendToBack = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}SendToBack");
        private static readonly ComponentResourceKey m_AlignLeft = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}AlignLeft");
        private static readonly ComponentResourceKey m_AlignRight = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}AlignRight");
        private static readonly ComponentResourceKey m_AlignBottom = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}AlignBottom");
        private static readonly ComponentResourceKey m_AlignTop = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}AlignTop");
        private static readonly ComponentResourceKey m_AlignVerticalCenters = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}AlignVerticalCenters");
        private static readonly ComponentResourceKey m_AlignHorizontalCenters = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}AlignHorizontalCenters");
        private static readonly ComponentResourceKey m_DistributeVertically = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}DistributeVertically");
        /// <summary>
        /// Every field is private and readonly, so the key instances handed out through the
        /// properties can't be replaced after initialization.
        /// </summary>
        private static readonly ComponentResourceKey m_DistributeHorizontally = new ComponentResourceKey(typeof(SmallImageKeys), $"{RESOURCE_ID_PREFIX}DistributeHorizontally");
    }
}
