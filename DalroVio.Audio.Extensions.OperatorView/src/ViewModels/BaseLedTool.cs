/*
 * BaseLedTool is an abstract base for tools whose state is an alarm type. Setting AlarmType
 * derives IsInAlarm, raises notifications and pushes the new value to the web hub. GetElementDto
 * reports the alarm type as an integer state, and web writes are always rejected.
 */
using DalroVio.Audio.Extensions.OperatorView.Web.Dto;
using DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Audio.Extensions.OperatorView.Web;
using System;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels;

public abstract class BaseLedTool : GenericTool, IHaveNoteSlave
{
    #region Fields

    private AlarmType m_alarmType;
    private bool m_canShowItemDetails;
    private bool m_isInAlarm;

    #endregion

    #region Properties

    public bool IsHidden { get; set; }
    public bool IsHiddenSaved { get; set; }
    public NoteTool NoteTool { get; private set; }
    public Guid SlaveGuid { get; set; }

    public AlarmType AlarmType
    {
        get
        {
            return m_alarmType;
        }
        protected set
        {
            if (value == m_alarmType) return;
            m_alarmType = value;
            // IsInAlarm is true for any alarm type except None. It is updated before the AlarmType
            // notification, so listeners see both values agree.
            IsInAlarm = value != AlarmType.None;
            NotifyOfPropertyChange(() => AlarmType);

            //NOTIFY TO WEB
            OwWebHubWrapper.UpdateElement(Id, value);
        }
    }

    public bool CanShowItemDetails
    {
        get
        {
            return m_canShowItemDetails;
        }
        protected set
        {
            if (value == m_canShowItemDetails) return;
            m_canShowItemDetails = value;
            NotifyOfPropertyChange(() => CanShowItemDetails);
        }
    }
    public bool IsInAlarm
    {
        get
        {
            return m_isInAlarm;
        }
        private set
        {
            if (value == m_isInAlarm) return;
            m_isInAlarm = value;
            NotifyOfPropertyChange(() => IsInAlarm);
        }
    }

    #endregion

    #region Overrides of OwElement

    public override OwElementDto GetElementDto()
    {
        OwElementDto ele = base.GetElementDto();
        // The enum's integer value is what the web side receives as state.
        ele.StateValue = (int)AlarmType;
        return ele;
    }

    public override bool SetValueFromWeb(object value)
    {
        // Always false, so the web can never change these tools.
        return false;
    }

    #endregion

    #region Implementation of IHaveNoteSlave

    /// <summary>
    /// The note tool is supplied from outside and stays null until this is called.
    /// </summary>
    public void SetNoteTool(NoteTool noteTool)
    {
        this.NoteTool = noteTool;
    }

    #endregion

    #region Constructor
    protected BaseLedTool() : base() { }
    #endregion

    #region Public Methods

    public abstract void ShowItemDetails();

    #endregion
}
