/*
 * Keeps the RMS, peak and clip limiter blocks supplied by its creator; SaveClose goes through
 * CloseWindow, which closes only an active screen.
 */
using DalroVio.Audio.Common;
using DalroVio.MVVM.Windows;

namespace DalroVio.Audio.Models.Flexa.ViewModels;

public class LimiterCalculatorViewModel : LocalizableScreen
{
    private readonly LimiterProcessingBlock m_rmsLimiter;
    private readonly LimiterProcessingBlock m_peakLimiter;
    private readonly LimiterProcessingBlock m_clipLimiter;

    public LimiterCalculatorViewModel(LimiterProcessingBlock rmsLimiter, LimiterProcessingBlock peakLimiter, LimiterProcessingBlock clipLimiter)
    {
        m_rmsLimiter = rmsLimiter;
        m_peakLimiter = peakLimiter;
        m_clipLimiter = clipLimiter;
    }

    public void CloseWindow()
    {
        // If the screen is not active, the call returns without closing, so a repeat call after
        // the screen closes does nothing.
        if (!IsActive)
            return;

        TryClose();
    }

    public void SaveClose()
    {
        CloseWindow();
    }
}
