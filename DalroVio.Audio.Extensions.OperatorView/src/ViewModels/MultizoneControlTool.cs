/*
 * Lets an operator route one source to several zone groups at once and step their gain up or down,
 * sending source, zone and gain changes to a web client through OwWebHubWrapper. The constructor
 * loads sources and zones from the host's audio system, sorted by name. It also subscribes to
 * entity add and remove events and to each entity's property changes, and Unregister detaches all
 * of these. ZonesOnSelectionChanged works out a common SelectedSource from the ticked zones, and
 * SourceOnSelectionChanged pushes a chosen source onto every ticked zone. GetElementDto builds the
 * client state, SetValueFromWeb applies zone edits sent back, and the DTO helpers shape traffic in
 * both directions.
 */
using Caliburn.Micro;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using DalroVio.Audio.Common.Groups;
using DalroVio;
using System;
using System.Windows.Controls;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Extensions.OperatorView.Web;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Audio.Extensions.OperatorView.Web.Dto;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels
{
    /// <summary>
    /// NonShared makes MEF build a new instance for every import, so each tool keeps its own
    /// subscriptions, selection and paging.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class MultizoneControlTool : GenericTool, IHaveNoteSlave
    {
        private readonly IAudioPluginHost m_host;
        private string m_groupToolName;
        private ISourceEntity m_SelectedSource;
        /// <summary>
        /// Number of zones before the current page, kept at Size * (CurrentPage - 1) by the paging
        /// code.
        /// </summary>
        private int m_skip;
        private int m_size;
        private int m_currentPage;
        private int m_pages;
        private bool m_sourceMismatch;

        #region Properties
        public NoteTool NoteTool { get; private set; }

        public Guid SlaveGuid { get; set; }
        public bool IsHidden { get; set; }
        public bool IsHiddenSaved { get; set; }

        public string GroupToolName
        {
            get { return m_groupToolName; }
            set
            {
                if (value == m_groupToolName)
                    return;

                m_groupToolName = value;
                NotifyOfPropertyChange(() => GroupToolName);
            }
        }

        public BindableCollection<ISourceEntity> Sources { get; private set; } 
        /// <summary>
        /// The setter runs SourceOnSelectionChanged before raising the notification, so assigning a
        /// non-null source here also rewrites the source of every selected zone.
        /// </summary>
        public ISourceEntity SelectedSource
        {
            get { return m_SelectedSource; }
            set
            {
                if (m_SelectedSource == value)
                    return;

                m_SelectedSource = value;
                SourceOnSelectionChanged();
                NotifyOfPropertyChange(() => SelectedSource);
            }
        }

        public BindableCollection<IZoneGroup> Zones { get; private set; }
        /// <summary>
        /// The ticked zones: selection matching, LevelUp, LevelDown and SourceOnSelectionChanged
        /// act on this list, not on Zones.
        /// </summary>
        public BindableCollection<IZoneGroup> SelectedZones { get; set; }

        public bool SourceMismatch
        {
            get { return m_sourceMismatch; }
            set
            {
                if (m_sourceMismatch == value)
                    return;

                m_sourceMismatch = value;
                NotifyOfPropertyChange(() => SourceMismatch);
            }
        } 
        
        public int Skip
        {
            get { return m_skip; }
            set
            {
                if (m_skip == value)
                    return;
                
                m_skip = value;
                NotifyOfPropertyChange(() => Skip);
            }
        }
        public int Size
        {
            get { return m_size; }
            set
            {
                if (m_size == value)
                    return;

                m_size = value;
                NotifyOfPropertyChange(() => Size);
            }
        }
        public int CurrentPage
        {
            get { return m_currentPage; }
            set
            {
                if (m_currentPage == value)
                    return;

                m_currentPage = value;
                NotifyOfPropertyChange(() => CurrentPage);
            }
        } 
        
        public int Pages
        {
            get { return m_pages; }
            set
            {
                if (m_pages == value)
                    return;

                m_pages = value;
                NotifyOfPropertyChange(() => Pages);
            }
        } 
        #endregion

        #region Methods

        /// <summary>
        /// This must run before GetElementDto, which dereferences NoteTool without a null check.
        /// </summary>
        public void SetNoteTool(NoteTool noteTool)
        {
            NoteTool = noteTool;
        }

        [ImportingConstructor]
        public MultizoneControlTool(IAudioPluginHost host)
        {
            m_host = host;
            GroupToolName = "Multizone Control Tool";

            Sources = new BindableCollection<ISourceEntity>();
            foreach (var s in host.AudioSystem.Entities.OfType<ISourceEntity>().OrderBy(s => s.Name))
            {
                s.PropertyChanged += sourceOnPropertyChanged;
                Sources.Add(s);
            }
            Zones = new BindableCollection<IZoneGroup>();

            // Removing each handler before adding it keeps this instance from being subscribed
            // twice to the same event.
            host.AudioSystem.EntityAdded -= audioSystemOnEntityAdded;
            host.AudioSystem.EntityAdded += audioSystemOnEntityAdded;
            host.AudioSystem.EntityRemoved -= audioSystemOnEntityRemoved;
            host.AudioSystem.EntityRemoved += audioSystemOnEntityRemoved;

            foreach (var z in host.AudioSystem.Entities.OfType<IZoneGroup>().OrderBy(z => z.Name))
            {
                z.PropertyChanged += zoneOnPropertyChanged;
                Zones.Add(z);
            }

            SelectedZones = new BindableCollection<IZoneGroup>();

            Size = 5;
            CurrentPage = 1;
            // The page count rounds up: 12 zones with Size 5 gives ceiling(2.4) = 3. With no zones
            // the result is 0, which the next check raises to 1, so there is always at least one
            // page.
            Pages = (int)System.Math.Ceiling((double)Zones.Count / Size);

            if (Pages == 0)
                Pages = 1;
        }

        /// <summary>
        /// When a source is removed, it is also cleared from every zone and from SelectedSource,
        /// and then the full source and zone lists are resent. When a zone is removed, paging is
        /// recomputed and only that zone's DTO is sent.
        /// </summary>
        private void audioSystemOnEntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            if (e.Entity is ISourceEntity)
            {
                var s = e.Entity as ISourceEntity;
                Sources.Remove(s);
                s.PropertyChanged -= sourceOnPropertyChanged;

                foreach (var z in Zones)
                {
                    if (z.SelectedSource == s)
                        z.SelectedSource = null;
                }

                // Setting null does no zone work, because SourceOnSelectionChanged returns early
                // on null.
                if (SelectedSource == s)
                    SelectedSource = null;

                // Notify: the remaining sources and the zones, cleared of the removed source
                OwWebHubWrapper.UpdateElement(Id, new
                {
                    Properties = new
                    {
                        Sources = getSourcesForDto(Sources),
                        Zones = getZonesForDto(Zones)
                    }
                });
            }
            else if (e.Entity is IZoneGroup)
            {
                var z = e.Entity as IZoneGroup;
                Zones.Remove(z);
                z.PropertyChanged -= zoneOnPropertyChanged;

                // Example: going from 11 to 10 zones with Size 5 drops Pages from 3 to 2, so a
                // user on page 3 is moved to page 2 with Skip 5.
                Pages = (int)System.Math.Ceiling((double)Zones.Count / Size);

                // Removing the last zone gives 0 pages, which is reset to a single page 1.
                if (Pages == 0)
                {
                    Pages = 1;
                    CurrentPage = 1;
                }

                if (CurrentPage > Pages)
                {
                    CurrentPage = Pages;
                    Skip = Size * (CurrentPage - 1);
                }

                // Notify
                OwWebHubWrapper.UpdateElement(Id, new
                {
                    Properties = new
                    {
                        Zones = getZoneForDto(z)
                    }
                });
            }
        }

        /// <summary>
        /// New entities are appended at the end of Sources or Zones rather than inserted by name,
        /// and only the added item's DTO is sent.
        /// </summary>
        private void audioSystemOnEntityAdded(object sender, EntityAddedEventArgs e)
        {
            if (e.Entity is ISourceEntity)
            {
                var s = e.Entity as ISourceEntity;
                s.PropertyChanged += sourceOnPropertyChanged;
                Sources.Add(s);

                // Notify
                OwWebHubWrapper.UpdateElement(Id, new
                {
                    Properties = new
                    {
                        Sources = getSourceForDto(s)
                    }
                });
            }
            else if (e.Entity is IZoneGroup)
            {
                var z = e.Entity as IZoneGroup;
                z.PropertyChanged += zoneOnPropertyChanged;
                Zones.Add(z);
                // Only Pages is recomputed here, because adding a zone can never push CurrentPage
                // past the last page.
                Pages = (int)System.Math.Ceiling((double)Zones.Count / Size);

                // Notify
                OwWebHubWrapper.UpdateElement(Id, new
                {
                    Properties = new
                    {
                        Zones = getZoneForDto(z)
                    }
                });
            }
        }

        /// <summary>
        /// Only a Name change is forwarded, and the sender is sent back as a single-source update.
        /// </summary>
        private void sourceOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Name")
                return;

            // Notify
            OwWebHubWrapper.UpdateElement(Id, new
            {
                Properties = new
                {
                    Sources = getSourceForDto(sender as ISourceEntity)
                }
            });
        }

        /// <summary>
        /// A zone rename resends that zone's full DTO, including its gain and selected source.
        /// </summary>
        private void zoneOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Name")
                return;

            // Notify
            OwWebHubWrapper.UpdateElement(Id, new
            {
                Properties = new
                {
                    Zones = getZoneForDto(sender as IZoneGroup)
                }
            });
        }

        /// <summary>
        /// Detaches every handler the constructor and the add handler attached; without this, the
        /// audio system's events keep calling into this tool.
        /// </summary>
        public override void Unregister()
        {
            m_host.AudioSystem.EntityAdded -= audioSystemOnEntityAdded;
            m_host.AudioSystem.EntityRemoved -= audioSystemOnEntityRemoved;
            foreach (var s in Sources)
                s.PropertyChanged -= sourceOnPropertyChanged;
            foreach (var z in Zones)
                z.PropertyChanged -= zoneOnPropertyChanged;
            base.Unregister();
        }

        /// <summary>
        /// The first selected zone is the reference. If any other selected zone routes a different
        /// source, SourceMismatch is set and SelectedSource is cleared. Example: A and B on source
        /// S with C on source T gives a mismatch and no source, while A and B alone give S.
        /// </summary>
        public void ZonesOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            bool mismatch = false;

            var references = SelectedZones.FirstOrDefault();
            if (references == null)
            {
                SelectedSource = null;
                SourceMismatch = false;
            }
            else
            {
                foreach (var zone in SelectedZones)
                {
                    if (references != zone)
                        mismatch = mismatch || references.SelectedSource != zone.SelectedSource;
                }

                SourceMismatch = mismatch;
                // Assigning a common non-null source triggers SourceOnSelectionChanged, which
                // writes that same source back to every selected zone and sends their DTOs.
                SelectedSource = SourceMismatch ? null : references.SelectedSource;
            }
        }

        /// <summary>
        /// A null selection changes nothing, so clearing the source picker never unroutes zones.
        /// Otherwise the source goes to all selected zones, which now agree, so the mismatch flag
        /// drops.
        /// </summary>
        public  void SourceOnSelectionChanged()
        {
            if (SelectedSource == null)
                return;

            foreach (var zone in SelectedZones)
            {
                zone.SelectedSource = SelectedSource;
            }

            SourceMismatch = false;

            // Notify
            OwWebHubWrapper.UpdateElement(Id, new
            {
                Properties = new
                {
                    Zones = getZonesForDto(SelectedZones)
                }
            });
        }

        public void CheckAllZones()
        {
            SelectedZones.Clear();
            // Zone groups come straight from the audio system in its own order, not from the
            // name-sorted Zones list.
            SelectedZones.AddRange(m_host.AudioSystem.Entities.OfType<IZoneGroup>());
        }

        public void UncheckAllZones()
        {
            SelectedZones.Clear();
        }

        /// <summary>
        /// Raises each selected zone's gain by one step, skipping zones already at 3 or above: 2
        /// becomes 3 and 3 stays 3. All selected zones are then resent.
        /// </summary>
        public void LevelUp()
        {
            foreach (var z in SelectedZones)
            {
                if (z.Equalizer.Gain.EditableState >= 3)
                    continue;

                z.Equalizer.Gain.EditableState += 1;
            }

            // Notify
            OwWebHubWrapper.UpdateElement(Id, new
            {
                Properties = new
                {
                    Zones = getZonesForDto(SelectedZones)
                }
            });
        }

        /// <summary>
        /// The mirror of LevelUp, with a floor of -12: -11 becomes -12 and -12 stays.
        /// </summary>
        public void LevelDown()
        {
            foreach (var z in SelectedZones)
            {
                if (z.Equalizer.Gain.EditableState <= -12)
                    continue;

                z.Equalizer.Gain.EditableState -= 1;
            }

            // Notify
            OwWebHubWrapper.UpdateElement(Id, new
            {
                Properties = new
                {
                    Zones = getZonesForDto(SelectedZones)
                }
            });
        }

        /// <summary>
        /// Skip is derived from the new page: moving from page 3 to page 2 with Size 5 gives Skip
        /// 5.
        /// </summary>
        public void PrevPage()
        {
            CurrentPage -= 1;
            Skip = Size * (CurrentPage - 1);
        }

        /// <summary>
        /// Skip is taken from the old page before the increment: on page 2 with Size 5, Skip
        /// becomes 10 and CurrentPage 3, which keeps Skip = Size * (CurrentPage - 1).
        /// </summary>
        public void NextPage()
        {
            Skip = Size * CurrentPage;
            CurrentPage += 1;
        }

        /// <summary>
        /// Builds the full client state: the base element, a note tool DTO placed inside this tool,
        /// the source list, the page Size, and every zone (not just the current page) as
        /// StateValue.
        /// </summary>
        public override OwElementDto GetElementDto()
        {
            var dto = base.GetElementDto();

            // NoteTool
            var dtoNoteTool = this.NoteTool.GetElementDto();

            // Offsets scale with the tool's height. For Height 580, rowH is 100, rowHTxt about
            // 84.06 and rowHBox about 149.48, so the note tool sits about 501.65 below dto.Y.
            var rowH = dto.Height / 5.8;
            var rowHTxt = dto.Height / 6.9;
            var rowHBox = dto.Height / 3.88;

            dtoNoteTool.Height = 50;
            dtoNoteTool.Width = dto.Width;
            dtoNoteTool.X = dto.X + dto.Width / 25;
            dtoNoteTool.Y = dto.Y + rowH + rowHTxt * 3 + rowHBox;
            // The cast truncates: Width 208 gives 10, and Width 200 gives 9.6, sent as 9.
            dtoNoteTool.Properties["FontSize"] = (int)(dto.Width / 20.8);

            dto.Properties.Add("NoteTool", dtoNoteTool);

            // Sources
            dto.Properties.Add("Sources", getSourcesForDto(Sources));

            // Size
            dto.Properties.Add("Size", Size);

            // Zones
            dto.StateValue = getZonesForDto(Zones);

            return dto;
        }

        /// <summary>
        /// Expects value to stringify to a JSON array of zone DTOs, and returns false only if that
        /// deserializes to null. Zones with an unknown Id are skipped but still echoed in the
        /// broadcast; matched zones are echoed with their clamped gain.
        /// </summary>
        public override bool SetValueFromWeb(object value)
        {
            var receivedZones = Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<OwZoneDto>>(value.ToString());
            if (receivedZones == null)
                return false;

            var zones = receivedZones.ToList();

            foreach (var zone in zones)
            {
                var z = Zones.FirstOrDefault(zg => zg.Id == zone.Id);
                if (z != null)
                {
                    // Gain is kept within the same [-12, 3] range as LevelUp and LevelDown: 7
                    // becomes 3 and -20 becomes -12.
                    zone.Gain = System.Math.Max(-12, System.Math.Min(3, zone.Gain));
                    z.Equalizer.Gain.EditableState = zone.Gain;

                    if (zone.SelectedSource != null)
                    {
                        // The source is matched by Id in Sources; when nothing matches, s is null
                        // and the zone's source is cleared.
                        var s = Sources.FirstOrDefault(ss => ss.Id == zone.SelectedSource.Id);
                        z.SelectedSource = s;

                        // If the zone's new source equals the first selected zone's source,
                        // assigning SelectedSource also applies it to every selected zone through
                        // SourceOnSelectionChanged, unless it is already selected.
                        if (SelectedZones.Count > 0 && SelectedZones.First().SelectedSource == s)
                            SelectedSource = s;
                    }
                }
            }

            // Notify
            OwWebHubWrapper.UpdateElement(Id, new
            {
                Properties = new
                {
                    Zones = zones
                }
            });
            return true;
        }


        /// <summary>
        /// Select is deferred, so the DTOs reflect the entities when the sequence is enumerated,
        /// not when this method is called.
        /// </summary>
        private IEnumerable<OwSourceDto> getSourcesForDto(IEnumerable<ISourceEntity> sources)
        {
            return sources.Select(getSourceForDto);
        }

        private OwSourceDto getSourceForDto(ISourceEntity source)
        {
            return new OwSourceDto()
            {
                Id = source.Id,
                Name = source.Name
            };
        }

        private IEnumerable<OwZoneDto> getZonesForDto(IEnumerable<IZoneGroup> zones)
        {
            return zones.Select(getZoneForDto);
        }

        /// <summary>
        /// SelectedSource becomes a nested id and name DTO, or null when the zone has no source.
        /// </summary>
        private OwZoneDto getZoneForDto(IZoneGroup zone)
        {
            return new OwZoneDto()
            {
                Gain = zone.Equalizer.Gain.EditableState,
                Id = zone.Id,
                Name = zone.Name,
                SelectedSource = zone.SelectedSource == null ? null : new OwSourceDto()
                {
                    Id = zone.SelectedSource.Id,
                    Name = zone.SelectedSource.Name
                }
            };
        }

        #endregion
    }
}
