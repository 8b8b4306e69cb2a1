/*
 * Exposes the icon brushes and images declared in this class's XAML resource dictionary as typed
 * static properties. On first use of any static member, the static constructor loads the
 * dictionary once and walks it, together with every merged dictionary, through enumerateRecursive.
 * It freezes each Brush and ImageSource that allows it and stores them in two string-keyed tables.
 * Every property then reads one of those tables by a fixed key, and the tables are shared by the
 * whole process. ShowAllIcons builds a searchable preview window from the brush table, using the
 * nested SearchedTextConverter to collapse tiles whose key does not contain the typed text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace DalroVio.Images
{
	public partial class ImagesLibrary : ResourceDictionary
	{
		#region Cache
		/// <summary>
		/// Maps resource key to frozen brush. The table is filled only by the static constructor
		/// and never changes afterwards.
		/// </summary>
		private static readonly Dictionary<string, Brush> m_brushesCache;
		/// <summary>
		/// Maps resource key to frozen image source, filled the same way as the brush table.
		/// </summary>
		private static readonly Dictionary<string, ImageSource> m_imgSrcCache;
		#endregion

		#region Brushes
		/// <summary>
		/// Each property indexes the table directly. A key missing from the XAML throws
		/// KeyNotFoundException only when that property is read, not at load time. Keys do not
		/// always follow the property name or the "BRUSH_" prefix. For example, ArrowsRotate3D
		/// reads "ArrowsRotate3DBrush" and BRUSH_GPX_Mute reads "GPX_Mute". Renaming a resource
		/// needs the matching string here changed too.
		/// </summary>
		public static Brush aA { get { return m_brushesCache["BRUSH_aA"]; } }
		/// <summary>
		/// Most properties follow the plain pattern from here on: the key is "BRUSH_" followed by
		/// the property name, character for character, so Add reads "BRUSH_Add". The exceptions in
		/// the list below are the ones a maintainer is most likely to get wrong when renaming.
		/// </summary>
		public static Brush Add { get { return m_brushesCache["BRUSH_Add"]; } }
		public static Brush AddAdvGrp { get { return m_brushesCache["BRUSH_AddAdvGrp"]; } }
		public static Brush AddAmp { get { return m_brushesCache["BRUSH_AddAmp"]; } }
		public static Brush AddBasicGrp { get { return m_brushesCache["BRUSH_AddBasicGrp"]; } }
		public static Brush AddImg { get { return m_brushesCache["BRUSH_AddImg"]; } }
		public static Brush AddNote { get { return m_brushesCache["BRUSH_AddNote"]; } }
		public static Brush AddPowered { get { return m_brushesCache["BRUSH_AddPowered"]; } }
		public static Brush AddRack { get { return m_brushesCache["BRUSH_AddRack"]; } }
		public static Brush AddShape { get { return m_brushesCache["BRUSH_AddShape"]; } }
		public static Brush AddSingleSpk { get { return m_brushesCache["BRUSH_AddSingleSpk"]; } }
		public static Brush AddSource { get { return m_brushesCache["BRUSH_AddSource"]; } }
		public static Brush AddSpk { get { return m_brushesCache["BRUSH_AddSpk"]; } }
		public static Brush AddSpkGrp { get { return m_brushesCache["BRUSH_AddSpkGrp"]; } }
		public static Brush AddSpkMultiway { get { return m_brushesCache["BRUSH_AddSpkMultiway"]; } }
		public static Brush AddToMeasure { get { return m_brushesCache["BRUSH_AddToMeasure"]; } }
		public static Brush AdvEqTab { get { return m_brushesCache["BRUSH_AdvEqTab"]; } }
		public static Brush Aes67 { get { return m_brushesCache["BRUSH_Aes67"]; } }
		public static Brush AllAmpInSetting { get { return m_brushesCache["BRUSH_AllAmpInSetting"]; } }
		public static Brush AmpInSetting { get { return m_brushesCache["BRUSH_AmpInSetting"]; } }
		public static Brush AmplifiersOnly { get { return m_brushesCache["BRUSH_AmplifiersOnly"]; } }
		public static Brush APlusLogo { get { return m_brushesCache["BRUSH_APlusLogo"]; } }
		/// <summary>
		/// This key has no prefix at all and is identical to the property name. Adding "BRUSH_" to
		/// the XAML key without changing this string would make the getter throw.
		/// </summary>
		public static Brush ArmoniaPlus { get { return m_brushesCache["ArmoniaPlus"]; } }
		public static Brush Arrow { get { return m_brushesCache["BRUSH_Arrow"]; } }
		public static Brush ArrowLight { get { return m_brushesCache["BRUSH_ArrowLight"]; } }
		public static Brush ArrowLightCyan { get { return m_brushesCache["BRUSH_ArrowLightCyan"]; } }
		/// <summary>
		/// Neither of these two keys carries a prefix; both equal their property names exactly.
		/// </summary>
		public static Brush ArrowsInContract { get { return m_brushesCache["ArrowsInContract"]; } }
		public static Brush ArrowsOutExpand { get { return m_brushesCache["ArrowsOutExpand"]; } }
		public static Brush ArrowsRotate3D { get { return m_brushesCache["ArrowsRotate3DBrush"]; } }
		public static Brush Assign { get { return m_brushesCache["BRUSH_Assign"]; } }
		public static Brush AstroMan { get { return m_brushesCache["BRUSH_AstroMan"]; } }
		/// <summary>
		/// Reads from the image table, not the brush table. The key must belong to an ImageSource
		/// resource.
		/// </summary>
		public static ImageSource AudioFilesPlaceholder_IMG { get { return m_imgSrcCache["IMG_AudioFilesPlaceholder"]; } }
		/// <summary>
		/// Back to the brush table. This key and the next one, "BigTrashBin", equal their property
		/// names and carry no prefix.
		/// </summary>
		public static Brush AutoStandby { get { return m_brushesCache["AutoStandby"]; } }
		public static Brush BigTrashBin { get { return m_brushesCache["BigTrashBin"]; } }
		public static Brush Bin { get { return m_brushesCache["BRUSH_Bin"]; } }
		public static Brush BinFull { get { return m_brushesCache["BRUSH_BinFull"]; } }
		public static Brush Bookmark { get { return m_brushesCache["BRUSH_Bookmark"]; } }
		public static Brush BookmarkEmpty { get { return m_brushesCache["BRUSH_BookmarkEmpty"]; } }
		public static Brush Bridge { get { return m_brushesCache["BRUSH_Bridge"]; } }
		public static Brush Broom { get { return m_brushesCache["BRUSH_Broom"]; } }
		public static Brush Browser { get { return m_brushesCache["BRUSH_Browser"]; } }
		/// <summary>
		/// From here through BRUSH_zoomUnLinked, the property names already include the BRUSH_
		/// prefix and are used unchanged as keys, so BRUSH_ActiveAlarms reads "BRUSH_ActiveAlarms".
		/// The only exception is the BRUSH_GPX_ group.
		/// </summary>
		public static Brush BRUSH_ActiveAlarms { get { return m_brushesCache["BRUSH_ActiveAlarms"]; } }
		public static Brush BRUSH_AddTree { get { return m_brushesCache["BRUSH_AddTree"]; } }
		public static Brush BRUSH_arrowDown { get { return m_brushesCache["BRUSH_arrowDown"]; } }
		public static Brush BRUSH_ArrowLeft { get { return m_brushesCache["BRUSH_ArrowLeft"]; } }
		public static Brush BRUSH_arrowMenu { get { return m_brushesCache["BRUSH_arrowMenu"]; } }
		public static Brush BRUSH_ArrowRight { get { return m_brushesCache["BRUSH_ArrowRight"]; } }
		public static Brush BRUSH_arrowRight_full { get { return m_brushesCache["BRUSH_arrowRight_full"]; } }
		public static Brush BRUSH_ArrowTree { get { return m_brushesCache["BRUSH_ArrowTree"]; } }
		public static Brush BRUSH_arrowUp { get { return m_brushesCache["BRUSH_arrowUp"]; } }
		public static Brush BRUSH_AvatarLogin { get { return m_brushesCache["BRUSH_AvatarLogin"]; } }
		public static Brush BRUSH_Blink { get { return m_brushesCache["BRUSH_Blink"]; } }
		public static Brush BRUSH_Calc { get { return m_brushesCache["BRUSH_Calc"]; } }
		public static Brush BRUSH_Checkbox { get { return m_brushesCache["BRUSH_Checkbox"]; } }
		public static Brush BRUSH_ClearForAll { get { return m_brushesCache["BRUSH_ClearForAll"]; } }
		public static Brush BRUSH_ClearReference { get { return m_brushesCache["BRUSH_ClearReference"]; } }
		public static Brush BRUSH_CollapseAll { get { return m_brushesCache["BRUSH_CollapseAll"]; } }
		public static Brush BRUSH_ControlAPP { get { return m_brushesCache["BRUSH_ControlAPP"]; } }
		public static Brush BRUSH_Dante { get { return m_brushesCache["BRUSH_Dante"]; } }
		public static Brush BRUSH_Edit { get { return m_brushesCache["BRUSH_Edit"]; } }
		public static Brush BRUSH_EmptyCheckbox { get { return m_brushesCache["BRUSH_EmptyCheckbox"]; } }
		public static Brush BRUSH_Events { get { return m_brushesCache["BRUSH_Events"]; } }
		/// <summary>
		/// This property reads "BRUSH_eye", and the Eye property further down reads "BRUSH_Eye".
		/// Lookups are case-sensitive, so these are two separate entries and both must exist in the
		/// XAML.
		/// </summary>
		public static Brush BRUSH_eye { get { return m_brushesCache["BRUSH_eye"]; } }
		public static Brush BRUSH_eyeHidden { get { return m_brushesCache["BRUSH_eyeHidden"]; } }
		public static Brush BRUSH_Floppy { get { return m_brushesCache["BRUSH_Floppy"]; } }
		/// <summary>
		/// Each of the eight BRUSH_GPX_ properties, through BRUSH_GPX_VCA, reads its key with
		/// "BRUSH_" removed. For example, BRUSH_GPX_5VDC looks up "GPX_5VDC".
		/// </summary>
		public static Brush BRUSH_GPX_5VDC { get { return m_brushesCache["GPX_5VDC"]; } }
		public static Brush BRUSH_GPX_DeviceFault { get { return m_brushesCache["GPX_DeviceFault"]; } }
		public static Brush BRUSH_GPX_Ground { get { return m_brushesCache["GPX_Ground"]; } }
		public static Brush BRUSH_GPX_InputMonitoring { get { return m_brushesCache["GPX_InputMonitoring"]; } }
		public static Brush BRUSH_GPX_LoadMonitoring { get { return m_brushesCache["GPX_LoadMonitoring"]; } }
		public static Brush BRUSH_GPX_Mute { get { return m_brushesCache["GPX_Mute"]; } }
		public static Brush BRUSH_GPX_None { get { return m_brushesCache["GPX_None"]; } }
		public static Brush BRUSH_GPX_VCA { get { return m_brushesCache["GPX_VCA"]; } }
		public static Brush BRUSH_groupLinked { get { return m_brushesCache["BRUSH_groupLinked"]; } }
		public static Brush BRUSH_HammerWrench { get { return m_brushesCache["BRUSH_HammerWrench"]; } }
		public static Brush BRUSH_HF { get { return m_brushesCache["BRUSH_HF"]; } }
		public static Brush BRUSH_HideAll { get { return m_brushesCache["BRUSH_HideAll"]; } }
		public static Brush BRUSH_Inputs { get { return m_brushesCache["BRUSH_Inputs"]; } }
		public static Brush BRUSH_Install { get { return m_brushesCache["BRUSH_Install"]; } }
		public static Brush BRUSH_InstalledMarketplace { get { return m_brushesCache["BRUSH_InstalledMarketplace"]; } }
		public static Brush BRUSH_LF { get { return m_brushesCache["BRUSH_LF"]; } }
		public static Brush BRUSH_Login { get { return m_brushesCache["BRUSH_Login"]; } }
		public static Brush BRUSH_Logout { get { return m_brushesCache["BRUSH_Logout"]; } }
		public static Brush BRUSH_Mains { get { return m_brushesCache["BRUSH_Mains"]; } }
		public static Brush BRUSH_NewUser { get { return m_brushesCache["BRUSH_NewUser"]; } }
		public static Brush BRUSH_OnlineMarketplace { get { return m_brushesCache["BRUSH_OnlineMarketplace"]; } }
		public static Brush BRUSH_Ottocanali { get { return m_brushesCache["BRUSH_Ottocanali"]; } }
		public static Brush BRUSH_ProjectDesigner { get { return m_brushesCache["BRUSH_ProjectDesigner"]; } }
		public static Brush BRUSH_resetZoom { get { return m_brushesCache["BRUSH_resetZoom"]; } }
		public static Brush BRUSH_RoleAdmin { get { return m_brushesCache["BRUSH_RoleAdmin"]; } }
		public static Brush BRUSH_SceneRecall { get { return m_brushesCache["BRUSH_SceneRecall"]; } }
		public static Brush BRUSH_SearchFilter { get { return m_brushesCache["BRUSH_SearchFilter"]; } }
		public static Brush BRUSH_SetForAll { get { return m_brushesCache["BRUSH_SetForAll"]; } }
		public static Brush BRUSH_SettingsSymbol { get { return m_brushesCache["BRUSH_SettingsSymbol"]; } }
		public static Brush BRUSH_SourceSelection { get { return m_brushesCache["BRUSH_SourceSelection"]; } }
		public static Brush BRUSH_Spinner { get { return m_brushesCache["BRUSH_Spinner"]; } }
		public static Brush BRUSH_UpdateAll { get { return m_brushesCache["BRUSH_UpdateAll"]; } }
		public static Brush BRUSH_UpdateMarketplace { get { return m_brushesCache["BRUSH_UpdateMarketplace"]; } }
		public static Brush BRUSH_VolumeLevel { get { return m_brushesCache["BRUSH_VolumeLevel"]; } }
		public static Brush BRUSH_Warning { get { return m_brushesCache["BRUSH_Warning"]; } }
		public static Brush BRUSH_WarningGray { get { return m_brushesCache["BRUSH_WarningGray"]; } }
		public static Brush BRUSH_WMTFunctions { get { return m_brushesCache["BRUSH_WMTFunctions"]; } }
		public static Brush BRUSH_ZoneSymbol { get { return m_brushesCache["BRUSH_ZoneSymbol"]; } }
		public static Brush BRUSH_zoomLinked { get { return m_brushesCache["BRUSH_zoomLinked"]; } }
		public static Brush BRUSH_zoomToFit { get { return m_brushesCache["BRUSH_zoomToFit"]; } }
		public static Brush BRUSH_zoomUnLinked { get { return m_brushesCache["BRUSH_zoomUnLinked"]; } }
		/// <summary>
		/// CableConnect uses its bare name as the key. The next property, CANCEL_TEXTBOX, goes the
		/// other way and adds the prefix, reading "BRUSH_CANCEL_TEXTBOX".
		/// </summary>
		public static Brush CableConnect { get { return m_brushesCache["CableConnect"]; } }
		public static Brush CANCEL_TEXTBOX { get { return m_brushesCache["BRUSH_CANCEL_TEXTBOX"]; } }
		/// <summary>
		/// Here the key is the property name with "Brush" appended: "ChartLineBrush". Couch,
		/// HardDrive, History, ListBullets, Ohm, Path and Waveform below use the same suffix form.
		/// </summary>
		public static Brush ChartLine { get { return m_brushesCache["ChartLineBrush"]; } }
		public static Brush Check { get { return m_brushesCache["Check"]; } }
		public static Brush CheckCircle { get { return m_brushesCache["CheckCircle"]; } }
		public static Brush Checked { get { return m_brushesCache["Checked"]; } }
		public static Brush ClearAll { get { return m_brushesCache["BRUSH_ClearAll"]; } }
		public static Brush Close { get { return m_brushesCache["BRUSH_Close"]; } }
		public static Brush ClosedFolder { get { return m_brushesCache["BRUSH_ClosedFolder"]; } }
		public static Brush CloseThin { get { return m_brushesCache["BRUSH_CloseThin"]; } }
		public static Brush Cloud { get { return m_brushesCache["BRUSH_Cloud"]; } }
		public static Brush Cloud_Offline { get { return m_brushesCache["BRUSH_Cloud_Offline"]; } }
		public static Brush CloudArrows { get { return m_brushesCache["BRUSH_CloudArrows"]; } }
		public static Brush CloudEmpty { get { return m_brushesCache["BRUSH_CloudEmpty"]; } }
		public static Brush CloudShared { get { return m_brushesCache["BRUSH_CloudShared"]; } }
		public static Brush Color { get { return m_brushesCache["BRUSH_Color"]; } }
		public static Brush ControlAndAes67 { get { return m_brushesCache["BRUSH_ControlAndAes67"]; } }
		public static Brush ControlAndDante { get { return m_brushesCache["BRUSH_ControlAndDante"]; } }
		public static Brush Copy { get { return m_brushesCache["BRUSH_Copy"]; } }
		public static Brush Corner { get { return m_brushesCache["BRUSH_Corner"]; } }
		public static Brush Couch { get { return m_brushesCache["CouchBrush"]; } }
		public static Brush DanteOfflineImg { get { return m_brushesCache["BRUSH_DanteOfflineImg"]; } }
		public static Brush DantePrimary { get { return m_brushesCache["BRUSH_DantePrimary"]; } }
		public static Brush DanteSecondary { get { return m_brushesCache["BRUSH_DanteSecondary"]; } }
		public static Brush DanteWhite { get { return m_brushesCache["BRUSH_DanteWhite"]; } }
		public static Brush Delete { get { return m_brushesCache["BRUSH_Delete"]; } }
		public static Brush DeployReceive { get { return m_brushesCache["BRUSH_DeployReceive"]; } }
		/// <summary>
		/// Returns a new 70 by 42 value on each read. It is not taken from the dictionary, so it
		/// does not follow changes to the DeployReceive resource's geometry.
		/// </summary>
		public static Size DeployReceiveSize { get { return new Size(70, 42); } }
		public static Brush DeploySend { get { return m_brushesCache["BRUSH_DeploySend"]; } }
		/// <summary>
		/// Fixed 70 by 42, computed the same way as DeployReceiveSize.
		/// </summary>
		public static Size DeploySendSize { get { return new Size(70, 42); } }
		public static Brush DeselectAll { get { return m_brushesCache["BRUSH_DeselectAll"]; } }
		public static Brush Discard { get { return m_brushesCache["BRUSH_Discard"]; } }
		public static Brush Discover { get { return m_brushesCache["BRUSH_Discover"]; } }
		public static Brush DotsCircled { get { return m_brushesCache["BRUSH_DotsCircled"]; } }
		public static Brush DotsMenu { get { return m_brushesCache["BRUSH_DotsMenu"]; } }
		public static Brush DoubleArrowHorizontal { get { return m_brushesCache["BRUSH_DoubleArrowHorizontal"]; } }
		public static Brush DoubleArrowVertical { get { return m_brushesCache["BRUSH_DoubleArrowVertical"]; } }
		public static Brush Download { get { return m_brushesCache["BRUSH_Download"]; } }
		public static Brush Drag { get { return m_brushesCache["BRUSH_Drag"]; } }
		public static Brush DualView { get { return m_brushesCache["BRUSH_DualView"]; } }
		public static Brush Eco { get { return m_brushesCache["Eco"]; } }
		public static Brush Ellipse { get { return m_brushesCache["BRUSH_Ellipse"]; } }
		public static Brush EthIllustration { get { return m_brushesCache["BRUSH_EthIllustration"]; } }
		public static Brush Exclude { get { return m_brushesCache["BRUSH_Exclude"]; } }
		public static Brush Excluded { get { return m_brushesCache["BRUSH_Excluded"]; } }
		public static Brush ExcludedBadge { get { return m_brushesCache["BRUSH_ExcludedBadge"]; } }
		public static Brush Expand { get { return m_brushesCache["BRUSH_Expand"]; } }
		public static Brush Export { get { return m_brushesCache["BRUSH_Export"]; } }
		public static Brush External { get { return m_brushesCache["BRUSH_External"]; } }
		public static Brush Extra { get { return m_brushesCache["BRUSH_Extra"]; } }
		public static Brush Eye { get { return m_brushesCache["BRUSH_Eye"]; } }
		public static Brush FailedStamp { get { return m_brushesCache["BRUSH_FailedStamp"]; } }
		public static Brush Feed { get { return m_brushesCache["BRUSH_Feed"]; } }
		public static Brush Filter { get { return m_brushesCache["BRUSH_Filter"]; } }
		public static Brush Folder { get { return m_brushesCache["BRUSH_Folder"]; } }
		public static Brush FontSize { get { return m_brushesCache["BRUSH_FontSize"]; } }
		public static Brush FWUpdate { get { return m_brushesCache["BRUSH_FWUpdate"]; } }
		public static Brush Gauge { get { return m_brushesCache["Gauge"]; } }
		public static Brush GPIO_Pins { get { return m_brushesCache["BRUSH_GPIO_Pins"]; } }
		public static Brush GPS { get { return m_brushesCache["BRUSH_GPS"]; } }
		/// <summary>
		/// This key is not derived from the property name. GPSAlternative reads "BRUSH_GPS_Alt", so
		/// searching the XAML for the property name will not find its resource.
		/// </summary>
		public static Brush GPSAlternative { get { return m_brushesCache["BRUSH_GPS_Alt"]; } }
		/// <summary>
		/// Keeps the unprefixed GPX_ form used by the BRUSH_GPX_ group, although this property name
		/// has no BRUSH_ in front.
		/// </summary>
		public static Brush GPX_NoSelection { get { return m_brushesCache["GPX_NoSelection"]; } }
		public static Brush GreenCheck { get { return m_brushesCache["BRUSH_GreenCheck"]; } }
		public static Brush GreenWarning { get { return m_brushesCache["BRUSH_GreenWarning"]; } }
		public static Brush Group { get { return m_brushesCache["BRUSH_Group"]; } }
		public static Brush GroupGrey { get { return m_brushesCache["BRUSH_GroupGrey"]; } }
		public static Brush HardDrive { get { return m_brushesCache["HardDriveBrush"]; } }
		public static Brush History { get { return m_brushesCache["HistoryBrush"]; } }
		public static Brush Home { get { return m_brushesCache["BRUSH_Home"]; } }
		public static Brush HomeEmpty { get { return m_brushesCache["BRUSH_HomeEmpty"]; } }
		public static Brush Ignore { get { return m_brushesCache["BRUSH_Ignore"]; } }
		/// <summary>
		/// Both read m_imgSrcCache. Brushes and images are kept in separate tables, so a brush
		/// resource with the key "IMG_Aes67" would neither satisfy nor disturb this getter.
		/// </summary>
		public static ImageSource IMG_Aes67 { get { return m_imgSrcCache["IMG_Aes67"]; } }
		public static ImageSource IMG_Dante { get { return m_imgSrcCache["IMG_Dante"]; } }
		public static Brush Import { get { return m_brushesCache["BRUSH_Import"]; } }
		public static Brush ImportProjectBrowse { get { return m_brushesCache["ImportProjectBrowse"]; } }
		public static Brush InfoIcon { get { return m_brushesCache["BRUSH_InfoIcon"]; } }
		public static Brush InfoToolTip { get { return m_brushesCache["BRUSH_InfoToolTip"]; } }
		public static Brush InteractiveTuning { get { return m_brushesCache["BRUSH_InteractiveTuning"]; } }
		public static Brush Italic { get { return m_brushesCache["BRUSH_Italic"]; } }
		public static Brush KeepBoth { get { return m_brushesCache["BRUSH_KeepBoth"]; } }
		public static Brush Knob { get { return m_brushesCache["BRUSH_Knob"]; } }
		public static Brush KnobIco { get { return m_brushesCache["BRUSH_KnobIco"]; } }
		public static Brush L { get { return m_brushesCache["BRUSH_L"]; } }
		public static Brush Latency { get { return m_brushesCache["Latency"]; } }
		public static Brush Level { get { return m_brushesCache["BRUSH_Level"]; } }
		public static Brush ListBullets { get { return m_brushesCache["ListBulletsBrush"]; } }
		public static Brush Local { get { return m_brushesCache["BRUSH_Local"]; } }
		public static Brush LocalProjectFolder { get { return m_brushesCache["LocalProjectFolder"]; } }
		public static Brush Location { get { return m_brushesCache["BRUSH_Location"]; } }
		public static Brush Lock { get { return m_brushesCache["BRUSH_Lock"]; } }
		public static Brush LockTab { get { return m_brushesCache["BRUSH_LockTab"]; } }
		public static Brush Mail { get { return m_brushesCache["BRUSH_Mail"]; } }
		public static Brush MailSent { get { return m_brushesCache["BRUSH_MailSent"]; } }
		public static Brush MainsPlug { get { return m_brushesCache["BRUSH_MainsPlug"]; } }
		public static Brush MatrixTab { get { return m_brushesCache["BRUSH_MatrixTab"]; } }
		public static Brush Max { get { return m_brushesCache["BRUSH_Max"]; } }
		public static Brush Maximize { get { return m_brushesCache["BRUSH_Maximize"]; } }
		public static Brush Merge { get { return m_brushesCache["BRUSH_Merge"]; } }
		public static Brush MessageBoxMatrix { get { return m_brushesCache["BRUSH_MessageBoxMatrix"]; } }
		public static Brush Minimize { get { return m_brushesCache["BRUSH_Minimize"]; } }
		/// <summary>
		/// MismatchedSelection, and nearby Muted and MuteMismatch, use bare keys. The preview
		/// search matches on key text, so all three still appear in ShowAllIcons when "mute" is
		/// typed.
		/// </summary>
		public static Brush MismatchedSelection { get { return m_brushesCache["MismatchedSelection"]; } }
		public static Brush Mono { get { return m_brushesCache["BRUSH_Mono"]; } }
		public static Brush MultiChannel { get { return m_brushesCache["BRUSH_MultiChannel"]; } }
		public static Brush MultiZone { get { return m_brushesCache["BRUSH_MultiZone"]; } }
		public static Brush Mute { get { return m_brushesCache["BRUSH_Mute"]; } }
		public static Brush MuteAll { get { return m_brushesCache["BRUSH_MuteAll"]; } }
		public static Brush Muted { get { return m_brushesCache["Muted"]; } }
		public static Brush MuteMismatch { get { return m_brushesCache["MuteMismatch"]; } }
		public static Brush MuteSystemList { get { return m_brushesCache["BRUSH_MuteSystemList"]; } }
		public static Brush MuteUnMuteMenu { get { return m_brushesCache["BRUSH_MuteUnMuteMenu"]; } }
		public static Brush MyPS { get { return m_brushesCache["BRUSH_MyPS"]; } }
		public static Brush MyUniversoBadge { get { return m_brushesCache["BRUSH_MyUniversoBadge"]; } }
		public static Brush MyUniversoLogo { get { return m_brushesCache["BRUSH_MyUniversoLogo"]; } }
		public static Brush NetworkIcon { get { return m_brushesCache["BRUSH_NetworkIcon"]; } }
		public static Brush NewFolder { get { return m_brushesCache["BRUSH_NewFolder"]; } }
		public static Brush NewPage { get { return m_brushesCache["BRUSH_NewPage"]; } }
		public static Brush NewProjectInstall { get { return m_brushesCache["NewProjectInstall"]; } }
		public static Brush NewProjectLive { get { return m_brushesCache["NewProjectLive"]; } }
		public static Brush NewWorkspace { get { return m_brushesCache["BRUSH_NewWorkspace"]; } }
		public static Brush NewWorkspaceAmpli { get { return m_brushesCache["BRUSH_NewWorkspaceAmpli"]; } }
		public static Brush None { get { return m_brushesCache["BRUSH_None"]; } }
		public static Brush NoNetworkBig { get { return m_brushesCache["BRUSH_NoNetworkBig"]; } }
		public static Brush NoProjectsFound { get { return m_brushesCache["NoProjectsFound"]; } }
		public static Brush Notebook { get { return m_brushesCache["BRUSH_Notebook"]; } }
		public static Brush Ohm { get { return m_brushesCache["OhmBrush"]; } }
		public static Brush OpenedFolder { get { return m_brushesCache["BRUSH_OpenedFolder"]; } }
		public static Brush Options { get { return m_brushesCache["BRUSH_Options"]; } }
		public static Brush OptionsTab { get { return m_brushesCache["BRUSH_OptionsTab"]; } }
		public static Brush OrderIp { get { return m_brushesCache["BRUSH_OrderIp"]; } }
		public static Brush OrderSerial { get { return m_brushesCache["BRUSH_OrderSerial"]; } }
		public static Brush Overwrite { get { return m_brushesCache["BRUSH_Overwrite"]; } }
		public static Brush Padding { get { return m_brushesCache["BRUSH_Padding"]; } }
		public static Brush Page { get { return m_brushesCache["BRUSH_Page"]; } }
		public static Brush Paste { get { return m_brushesCache["BRUSH_Paste"]; } }
		public static Brush Patching { get { return m_brushesCache["BRUSH_Patching"]; } }
		public static Brush Path { get { return m_brushesCache["PathBrush"]; } }
		public static Brush PC { get { return m_brushesCache["BRUSH_PC"]; } }
		public static Brush Play { get { return m_brushesCache["BRUSH_Play"]; } }
		public static Brush PlayRounded { get { return m_brushesCache["PlayRoundedBrush"]; } }
		public static Brush Plug { get { return m_brushesCache["PlugBrush"]; } }
		public static Brush Plus { get { return m_brushesCache["BRUSH_Plus"]; } }
		public static Brush PowerOnOff { get { return m_brushesCache["BRUSH_PowerOnOff"]; } }
		public static Brush PowerOnOffDisabled { get { return m_brushesCache["BRUSH_PowerOnOffDisabled"]; } }
		public static Brush PowerOnOffGreen { get { return m_brushesCache["BRUSH_PowerOnOffGreen"]; } }
		public static Brush PowerOnOffRed { get { return m_brushesCache["BRUSH_PowerOnOffRed"]; } }
		public static Brush GarsalinIcon { get { return m_brushesCache["BRUSH_GarsalinIcon"]; } }
		public static Brush PreferredBadge { get { return m_brushesCache["BRUSH_PreferredBadge"]; } }
		public static Brush ProjectTypeInstall { get { return m_brushesCache["ProjectTypeInstall"]; } }
		public static Brush ProjectTypeLive { get { return m_brushesCache["ProjectTypeLive"]; } }
		public static Brush Question { get { return m_brushesCache["BRUSH_Question"]; } }
		public static Brush QuestionMark24 { get { return m_brushesCache["BRUSH_QuestionMark24"]; } }
		public static Brush QuestionMark32 { get { return m_brushesCache["BRUSH_QuestionMark32"]; } }
		public static Brush QuestionMarkCircle { get { return m_brushesCache["BRUSH_QuestionMarkCircle"]; } }
		public static Brush QuestionMarkCircleFill { get { return m_brushesCache["BRUSH_QuestionMarkCircleFill"]; } }
		public static Brush QuietMode { get { return m_brushesCache["BRUSH_QuietMode"]; } }
		public static Brush R { get { return m_brushesCache["BRUSH_R"]; } }
		public static Brush RackGrill { get { return m_brushesCache["RackGrill"]; } }
		public static Brush RadioBtnChecked { get { return m_brushesCache["BRUSH_RadioBtnChecked"]; } }
		public static Brush RadioBtnUnchecked { get { return m_brushesCache["BRUSH_RadioBtnUnchecked"]; } }
		public static Brush RedCircleError { get { return m_brushesCache["BRUSH_RedCircleError"]; } }
		public static Brush RedWarning { get { return m_brushesCache["BRUSH_RedWarning"]; } }
		public static Brush RefBrush { get { return m_brushesCache["RefBrush"]; } }
		public static Brush Refresh { get { return m_brushesCache["BRUSH_Refresh"]; } }
		public static Brush ResetDefaultView { get { return m_brushesCache["BRUSH_ResetDefaultView"]; } }
		public static Brush ResetLayer { get { return m_brushesCache["BRUSH_ResetLayer"]; } }
		public static Brush ResetToDefault { get { return m_brushesCache["BRUSH_ResetToDefault"]; } }
		public static Brush RightArrow { get { return m_brushesCache["BRUSH_RightArrow"]; } }
		public static Brush Rocket { get { return m_brushesCache["BRUSH_Rocket"]; } }
		public static Brush RoomContainerIcon { get { return m_brushesCache["BRUSH_RoomContainerIcon"]; } }
		public static Brush RoomContainerSeparator { get { return m_brushesCache["BRUSH_RoomContainerSeparator"]; } }
		public static Brush RoomIcon { get { return m_brushesCache["BRUSH_RoomIcon"]; } }
		public static Brush RoomSeparator { get { return m_brushesCache["BRUSH_RoomSeparator"]; } }
		public static Brush RunningViesHostBadge { get { return m_brushesCache["BRUSH_RunningViesHostBadge"]; } }
		public static Brush SaveReference { get { return m_brushesCache["BRUSH_SaveReference"]; } }
		public static Brush SceneControl { get { return m_brushesCache["BRUSH_SceneControl"]; } }
		public static Brush SceneSelector { get { return m_brushesCache["BRUSH_SceneSelector"]; } }
		public static Brush Scheduler { get { return m_brushesCache["BRUSH_Scheduler"]; } }
		public static Brush Scheme { get { return m_brushesCache["BRUSH_Scheme"]; } }
		public static Brush Search { get { return m_brushesCache["BRUSH_Search"]; } }
		public static Brush Select { get { return m_brushesCache["BRUSH_Select"]; } }
		public static Brush SelectAll { get { return m_brushesCache["BRUSH_SelectAll"]; } }
		public static Brush SelectedRoundedCheckbox { get { return m_brushesCache["BRUSH_SelectedRoundedCheckbox"]; } }
		public static Brush Selector { get { return m_brushesCache["BRUSH_Selector"]; } }
		public static Brush SettingsHammer { get { return m_brushesCache["BRUSH_SettingsHammer"]; } }
		public static Brush SettingsWrench { get { return m_brushesCache["BRUSH_SettingsWrench"]; } }
		public static Brush ShapeArrow { get { return m_brushesCache["BRUSH_ShapeArrow"]; } }
		public static Brush ShapeBubble { get { return m_brushesCache["BRUSH_ShapeBubble"]; } }
		public static Brush ShapeLine { get { return m_brushesCache["BRUSH_ShapeLine"]; } }
		public static Brush ShapeLineDashLarge { get { return m_brushesCache["BRUSH_ShapeLineDashLarge"]; } }
		public static Brush ShapeLineDashMed { get { return m_brushesCache["BRUSH_ShapeLineDashMed"]; } }
		public static Brush ShapeLineDashSmall { get { return m_brushesCache["BRUSH_ShapeLineDashSmall"]; } }
		public static Brush ShapeRectangle { get { return m_brushesCache["BRUSH_ShapeRectangle"]; } }
		public static Brush ShapeTriangle { get { return m_brushesCache["BRUSH_ShapeTriangle"]; } }
		public static Brush Share { get { return m_brushesCache["BRUSH_Share"]; } }
		public static Brush SnapshotTab { get { return m_brushesCache["BRUSH_SnapshotTab"]; } }
		public static Brush SortAZ { get { return m_brushesCache["BRUSH_SortAZ"]; } }
		public static Brush SourceChannelsTypeUndefined { get { return m_brushesCache["BRUSH_SourceChannelsTypeUndefined"]; } }
		public static Brush SourceSelectionTab { get { return m_brushesCache["BRUSH_SourceSelectionTab"]; } }
		public static Brush SpeakerEqTab { get { return m_brushesCache["BRUSH_SpeakerEqTab"]; } }
		public static Brush SpeakerHealth { get { return m_brushesCache["SpeakerHealthBrush"]; } }
		public static Brush SpeakerHifi { get { return m_brushesCache["SpeakerHifiBrush"]; } }
		public static Brush SpeakersOnly { get { return m_brushesCache["BRUSH_SpeakersOnly"]; } }
		public static Brush SpkConfig { get { return m_brushesCache["BRUSH_SpkConfig"]; } }
		public static Brush SpkConfigTab { get { return m_brushesCache["BRUSH_SpkConfigTab"]; } }
		public static Brush Star { get { return m_brushesCache["BRUSH_Star"]; } }
		public static Brush StarEmpty { get { return m_brushesCache["BRUSH_StarEmpty"]; } }
		public static Brush Stereo { get { return m_brushesCache["BRUSH_Stereo"]; } }
		public static Brush Stethoscope { get { return m_brushesCache["StethoscopeBrush"]; } }
		public static Brush StrokeThickness { get { return m_brushesCache["BRUSH_StrokeThickness"]; } }
		public static Brush SubZone { get { return m_brushesCache["BRUSH_SubZone"]; } }
		public static Brush SucceededBadge { get { return m_brushesCache["BRUSH_SucceededBadge"]; } }
		public static Brush SumLR { get { return m_brushesCache["BRUSH_SumLR"]; } }
		/// <summary>
		/// "Temperature" and the next key, "TemplateProjectFolder", have no prefix. Thermometer
		/// below uses the "Brush" suffix form instead.
		/// </summary>
		public static Brush Temperature { get { return m_brushesCache["Temperature"]; } }
		public static Brush TemplateProjectFolder { get { return m_brushesCache["TemplateProjectFolder"]; } }
		public static Brush TextAlignmentCenter { get { return m_brushesCache["BRUSH_TextAlignmentCenter"]; } }
		public static Brush TextAlignmentLeft { get { return m_brushesCache["BRUSH_TextAlignmentLeft"]; } }
		public static Brush TextAlignRight { get { return m_brushesCache["BRUSH_TextAlignRight"]; } }
		public static Brush Thermometer { get { return m_brushesCache["ThermometerBrush"]; } }
		public static Brush ThirdStateCheckbox { get { return m_brushesCache["BRUSH_ThirdStateCheckbox"]; } }
		public static Brush ToggleBar { get { return m_brushesCache["BRUSH_ToggleBar"]; } }
		public static Brush TouchPanel { get { return m_brushesCache["BRUSH_TouchPanel"]; } }
		public static Brush Trash { get { return m_brushesCache["BRUSH_Trash"]; } }
		public static Brush TurnOff { get { return m_brushesCache["BRUSH_TurnOff"]; } }
		public static Brush TurnOffRed { get { return m_brushesCache["TurnOffRed"]; } }
		public static Brush TurnOn { get { return m_brushesCache["BRUSH_TurnOn"]; } }
		public static Brush TurnOnGreen { get { return m_brushesCache["TurnOnGreen"]; } }
		/// <summary>
		/// After the prefix, this key starts with a lowercase letter ("BRUSH_turnOnOff"), unlike
		/// the property name. Lookups are case-sensitive, so the XAML key must keep exactly that
		/// casing.
		/// </summary>
		public static Brush TurnOnOff { get { return m_brushesCache["BRUSH_turnOnOff"]; } }
		public static Brush Unbridge { get { return m_brushesCache["BRUSH_Unbridge"]; } }
		public static Brush Unchecked { get { return m_brushesCache["Unchecked"]; } }
		public static Brush Underline { get { return m_brushesCache["BRUSH_Underline"]; } }
		public static Brush Undo { get { return m_brushesCache["BRUSH_Undo"]; } }
		public static Brush Ungroup { get { return m_brushesCache["BRUSH_Ungroup"]; } }
		public static Brush UniversoBadge { get { return m_brushesCache["BRUSH_UniversoBadge"]; } }
		public static Brush UniversoLogo { get { return m_brushesCache["BRUSH_UniversoLogo"]; } }
		public static Brush Unlink { get { return m_brushesCache["BRUSH_Unlink"]; } }
		public static Brush UnlinkDevice { get { return m_brushesCache["BRUSH_UnlinkDevice"]; } }
		public static Brush UnlinkGPI { get { return m_brushesCache["BRUSH_UnlinkGPI"]; } }
		public static Brush Unlock { get { return m_brushesCache["BRUSH_Unlock"]; } }
		public static Brush Unmatch { get { return m_brushesCache["BRUSH_Unmatch"]; } }
		public static Brush Unmute { get { return m_brushesCache["BRUSH_Unmute"]; } }
		public static Brush UnmuteAll { get { return m_brushesCache["BRUSH_UnmuteAll"]; } }
		public static Brush Unmuted { get { return m_brushesCache["Unmuted"]; } }
		public static Brush UnMuteSystemList { get { return m_brushesCache["BRUSH_UnMuteSystemList"]; } }
		public static Brush Unrack { get { return m_brushesCache["BRUSH_Unrack"]; } }
		public static Brush UnselectedRoundedCheckbox { get { return m_brushesCache["BRUSH_UnselectedRoundedCheckbox"]; } }
		public static Brush UpdateFirmware { get { return m_brushesCache["BRUSH_UpdateFirmware"]; } }
		public static Brush UpdatePresetList { get { return m_brushesCache["BRUSH_UpdatePresetList"]; } }
		public static Brush Upload { get { return m_brushesCache["BRUSH_Upload"]; } }
		public static Brush User { get { return m_brushesCache["BRUSH_User"]; } }
		public static Brush UserProfile { get { return m_brushesCache["BRUSH_UserProfile"]; } }
		public static Brush VerticalAlignCenter { get { return m_brushesCache["BRUSH_VerticalAlignCenter"]; } }
		public static Brush VerticalAlignmentBottom { get { return m_brushesCache["BRUSH_VerticalAlignmentBottom"]; } }
		public static Brush VerticalAlignTop { get { return m_brushesCache["BRUSH_VerticalAlignTop"]; } }
		public static Brush ViewHostStandalone { get { return m_brushesCache["BRUSH_ViewHostStandalone"]; } }
		public static Brush ViewOptions { get { return m_brushesCache["BRUSH_ViewOptions"]; } }
		public static Brush Waveform { get { return m_brushesCache["WaveformBrush"]; } }
		public static Brush WaysTab { get { return m_brushesCache["BRUSH_WaysTab"]; } }
		public static Brush WhiteWarning { get { return m_brushesCache["BRUSH_WhiteWarning"]; } }
		public static Brush WiFi { get { return m_brushesCache["BRUSH_WiFi"]; } }
		public static Brush WorldGrey { get { return m_brushesCache["BRUSH_WorldGrey"]; } }
		public static Brush Zone { get { return m_brushesCache["BRUSH_Zone"]; } }
		public static Brush ZoomLocked { get { return m_brushesCache["BRUSH_ZoomLocked"]; } }
		public static Brush Zoommable { get { return m_brushesCache["BRUSH_Zoommable"]; } }
		public static Brush ZoomReset { get { return m_brushesCache["BRUSH_ZoomReset"]; } }
		public static Brush ZoomUnlocked { get { return m_brushesCache["BRUSH_ZoomUnlocked"]; } }
		#endregion
		#region Ctor
		/// <summary>
		/// Runs once, on first access to any static member. It loads the XAML dictionary, freezes
		/// every brush and image, and copies them into two lookup tables. If anything here throws,
		/// every later access to the class fails with a TypeInitializationException.
		/// </summary>
		static ImagesLibrary()
		{
			// The private constructor runs InitializeComponent, which loads this dictionary's
			// XAML. This instance is used only as the source to read from and is not kept.
			var srcDict = new ImagesLibrary();
			// Both tables are built in locals using the default string comparer, which is ordinal
			// and case-sensitive. That is why every getter string must match the XAML key's casing
			// exactly.
			var brushCache = new Dictionary<string, Brush>();
			var imageSrcCache = new Dictionary<string, ImageSource>();
			// The walk yields top-level entries before those of any merged dictionary. Duplicates
			// throw instead of overwriting, so this order decides only which Add call fails, never
			// which value wins.
			foreach (var item in enumerateRecursive(srcDict))
			{
				// Entries with non-string keys are skipped, because the properties look resources
				// up only by string. Values that are neither Brush nor ImageSource are ignored as
				// well.
				if (item.Key is not string key) continue;

				// Brush and ImageSource are separate branches under Animatable, and neither
				// derives from the other. Each entry therefore lands in at most one of the two
				// tables.
				if (item.Value is Brush br)
				{
					// Freezing makes the shared instance read-only. A consumer therefore cannot
					// change the icon that every other user sees, and the object can be used from
					// threads other than the one that created it. The IsFrozen check avoids
					// freezing twice. The CanFreeze check is needed because Freeze throws on
					// objects that cannot be frozen; those are cached unfrozen.
					if (br.CanFreeze && !br.IsFrozen)
					{
						// Freezing a brush also freezes the objects it holds, such as the drawing
						// and geometry inside a DrawingBrush. CanFreeze is false when any of those
						// parts cannot be frozen, and then the whole brush is cached unfrozen.
						br.Freeze();
					}

					// Add throws on a duplicate key. Two entries sharing a key, whether in the
					// same dictionary or in different merged dictionaries, therefore break the
					// static constructor instead of one silently replacing the other.
					brushCache.Add(key, br);
					// Skips the image test for this entry; a Brush can never match it anyway.
					continue;
				}

				if (item.Value is ImageSource imgSrc)
				{
					// Images follow the same rule as brushes. They are frozen when possible;
					// otherwise the instance is cached as it is.
					if (imgSrc.CanFreeze && !imgSrc.IsFrozen)
					{
						imgSrc.Freeze();
					}

					// Images use a separate table, so a brush and an image may share the same key
					// without clashing.
					imageSrcCache.Add(key, imgSrc);
					continue;
				}
			}

			// The readonly fields are assigned only after the whole walk succeeds. The properties
			// never see a partly filled table.
			m_imgSrcCache = imageSrcCache;
			// Nothing writes either field after this point. The runtime runs a static constructor
			// only once and blocks other threads until it finishes, so every property read sees
			// the same finished table.
			m_brushesCache = brushCache;
		}

		/// <summary>
		/// Private, so the only instance is the one the static constructor builds and drops after
		/// copying its entries into the tables.
		/// </summary>
		private ImagesLibrary()
		{
			// InitializeComponent comes from the XAML side of this partial class. It fills this
			// instance's own entries and its MergedDictionaries, which enumerateRecursive then
			// walks.
			InitializeComponent();
		}

		/// <summary>
		/// Returns the dictionary's own entries first, then each merged dictionary's entries,
		/// depth-first and in merge order. For a dictionary A that merges B, where B merges C, the
		/// order is A's entries, then B's, then C's. Merged dictionaries are never skipped, so a
		/// duplicate key anywhere in the tree reaches the Add calls in the constructor.
		/// </summary>
		private static IEnumerable<DictionaryEntry> enumerateRecursive(ResourceDictionary dict)
		{
			// Enumerating a ResourceDictionary returns only the entries defined in it directly,
			// not those of its merged dictionaries, which is why the second loop is needed. The
			// non-generic enumerator yields objects, so the loop variable type performs the cast
			// to DictionaryEntry.
			foreach (DictionaryEntry item in dict)
			{
				yield return item;
			}

			// The recursion goes as deep as the merge nesting. A dictionary that is merged at two
			// places in the tree is walked once per place, so its entries are yielded once per
			// place.
			foreach (var md in dict.MergedDictionaries)
			{
				// Each nested level re-yields the entries of the level below. In the A, B, C
				// example, an entry of C at depth 2 passes through three iterators before it
				// reaches the constructor's loop.
				foreach (DictionaryEntry entry in enumerateRecursive(md))
				{
					yield return entry;
				}
			}
		}

		#endregion

		#region Methods
		/// <summary>
		/// Decides whether a preview tile is visible. The value is the text typed in the search
		/// box, and the parameter is the tile's resource key.
		/// </summary>
		private sealed class SearchedTextConverter : IValueConverter
		{
			/// <summary>
			/// The private constructor forces every caller to share Instance.
			/// </summary>
			private SearchedTextConverter() { }

			/// <summary>
			/// In the test below, textToSearch receives the typed text from value, and searchedText
			/// receives the tile's key from parameter. The containment check asks whether the key
			/// contains the typed text, never the reverse.
			/// </summary>
			public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				// Any other input leaves the current visibility unchanged instead of hiding the
				// tile.
				if (value is not string textToSearch || parameter is not string searchedText)
				{
					return Binding.DoNothing;
				}

				// An empty search shows every tile. Otherwise a tile stays visible when its key
				// contains the typed text, ignoring case under the current culture. For example,
				// typing "mute" keeps both "BRUSH_Mute" and "MuteMismatch" visible.
				return string.IsNullOrEmpty(textToSearch) ||
				       searchedText.Contains(textToSearch, StringComparison.CurrentCultureIgnoreCase)
					? Visibility.Visible
					: Visibility.Collapsed;
			}

			/// <summary>
			/// Visibility is bound one way from the text box, so this direction is never used by
			/// the preview window.
			/// </summary>
			public object ConvertBack(object value, Type targetType, object parameter,
				System.Globalization.CultureInfo culture)
			{
				throw new NotImplementedException();
			}

			/// <summary>
			/// Every tile in every preview window shares this one instance. The converter has no
			/// instance fields, so sharing it cannot mix one tile's result into another's.
			/// </summary>
			public static readonly SearchedTextConverter Instance = new SearchedTextConverter();
		}

		/// <summary>
		/// Opens a non-modal window that lists every cached brush with its key. Cached images are
		/// not listed. The call must be made on a thread that can create WPF windows.
		/// </summary>
		public static void ShowAllIcons()
		{
			// Each call creates a new window with no owner, so several previews can be open at
			// once and none is tied to the caller's windows. The white caret set on the key boxes
			// below is drawn against this chocolate background.
			var window = new System.Windows.Window { Background = Brushes.Chocolate };
			// Horizontal scrolling is disabled, so the grid is sized to the window width and only
			// scrolls vertically.
			var scrollViewer = new ScrollViewer() { HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled };
			// The grid is the scroll viewer's content. Inside a vertically scrolling viewer it is
			// measured with unlimited height, so the star row below in effect sizes to the icon
			// grid, and the viewer scrolls when that grid is taller than the window.
			var mainPanel = new Grid();
			// The auto-height first row holds the search box. The second row takes the remaining
			// space for the icon grid.
			mainPanel.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			mainPanel.RowDefinitions.Add(new RowDefinition());
			// Fixed at 20 pixels high with a 10-pixel margin on every side, so the auto-height
			// search row comes to 20 + 10 + 10 = 40 pixels.
			var searcher = new TextBox { Height = 20, Margin = new Thickness(10) };
			// Row 0 is also the default for Grid.Row. Setting it keeps both children's row
			// placement explicit.
			Grid.SetRow(searcher, 0);
			// A fixed ten columns; the rows grow with the number of icons.
			var imgPanel2b = new UniformGrid() { Columns = 10 };
			// Rows is left at zero, so UniformGrid derives the row count from its children. For
			// example, 95 tiles in ten columns give ten rows, the last holding five.
			Grid.SetRow(imgPanel2b, 1);
			// Tiles are sorted by key so the list is stable between runs, independent of
			// dictionary order.
			foreach (var (key, brush) in m_brushesCache.OrderBy(x => x.Key))
			{
				// Tiles come in the order set by the OrderBy above. It compares keys with the
				// default comparer, which is culture-sensitive rather than ordinal, so keys that
				// differ only in case, such as "BRUSH_eye" and "BRUSH_Eye", tend to sort together
				// instead of uppercase keys all coming first.
				var itemPanel = new StackPanel();
				// Each tile binds to the search box's text and updates on every keystroke, not
				// only when focus leaves the box. The tile's key goes in as the converter
				// parameter, so each tile filters itself.
				itemPanel.SetBinding(UIElement.VisibilityProperty,
					new Binding
					{
						Source = searcher,
						Path = new PropertyPath(TextBox.TextProperty),
						UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
						Converter = SearchedTextConverter.Instance,
						ConverterParameter = key
					});
				// Each brush is shown as a fixed 48 by 48 square.
				var img = new Rectangle
				{
					Fill = brush,
					Width = 48,
					Height = 48,
					Margin = new Thickness(10)
				};
				// A read-only text box with a visible caret is used instead of a label so the key
				// can be selected and copied. The white caret keeps the caret visible against the
				// window background.
				var txt = new TextBox
				{
					Text = key,
					TextAlignment = TextAlignment.Center,
					IsReadOnly = true,
					Background = Brushes.Transparent,
					BorderBrush = Brushes.Transparent,
					IsReadOnlyCaretVisible = true,
					CaretBrush = Brushes.White,
					Margin = new Thickness(10)
				};
				// The icon sits above its key because a StackPanel stacks vertically when no
				// orientation is set.
				itemPanel.Children.Add(img);
				itemPanel.Children.Add(txt);
				// The tile, not the rectangle or the text box, carries the Visibility binding, so
				// collapsing it hides the icon and its key together.
				imgPanel2b.Children.Add(itemPanel);
			}

			// The search box and icon grid join mainPanel only after all tiles are built. The
			// Grid.SetRow calls made earlier take effect once the elements are children of the
			// grid.
			mainPanel.Children.Add(searcher);
			mainPanel.Children.Add(imgPanel2b);

			// The scroll viewer wraps the whole grid, search box included, so the search box
			// scrolls away with the icons instead of staying pinned at the top.
			scrollViewer.Content = mainPanel;
			window.Content = scrollViewer;
			// Show returns at once instead of waiting for the window to close. Because this is a
			// static member, the call also runs the static constructor first if no other member
			// has been used yet, so the brush table is always filled before the loop above reads
			// it.
			window.Show();
		}
		#endregion
	}
}
