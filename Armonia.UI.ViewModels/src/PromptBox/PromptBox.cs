/*
 * Drives a text prompt whose OK path runs the optional async validator from PromptBoxOptions
 * before deciding whether to close. Each validation pass stores its outcome in ValidationResult
 * and ValidationMessage, and SignalOk reads them to close, clear the text, or stay open to show a
 * warning. Cancel empties the result and closes. GetValidatedResult gives callers the answer.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.PromptBox;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Windows.Input;

namespace Armonia.UI.ViewModels.PromptBox;

public class PromptBox : LocalizableScreen, IPromptBox, ILocalized
{
 private string m_result;
 private string m_validationMessage;
 private PromptBoxValidation m_validationResult;

 public CultureInfo Culture => this.GetCurrentCulture();

 public string Message { get; }

 public PromptBoxOptions Options { get; }

 public string Title => DisplayName;

 public ICommand EscOnClick { get; }

 public System.Windows.MessageBoxImage Image { get; private set; }

 public IViewAware Parent
 {
  get => (IViewAware)GetParent();
  set => SetParent(value);
 }

 public string Result
 {
  get => m_result;
  set
  {
   if (m_result == value)
   {
    return;
   }

   m_result = value;
   NotifyOfPropertyChange(() => Result);
  }
 }

 public string ValidationMessage
 {
  get => m_validationMessage;
  private set
  {
   if (m_validationMessage == value)
   {
    return;
   }

   m_validationMessage = value;
   NotifyOfPropertyChange(nameof(ValidationMessage));
  }
 }

 public PromptBoxValidation ValidationResult
 {
  get => m_validationResult;
  private set
  {
   if (m_validationResult == value)
   {
    return;
   }

   m_validationResult = value;
   NotifyOfPropertyChange(() => ValidationResult);
  }
 }
 
 public PromptBox(string message, string title, PromptBoxOptions options)
 {
  DisplayName = title;
  Message = message;
  Options = options;
  
  Image = System.Windows.MessageBoxImage.Question;

  // A null InitialText starts the prompt with an empty string instead of null.
  m_result = options.InitialText ?? string.Empty;
  
  EscOnClick = new DelegateCommand(this.ButtonCancel);
 }

 private async Task checkValidation()
 {
  var validator = Options.Validator;

  string message = null;
  var validation = PromptBoxValidation.Ok;

  // With no validator the pass reports Ok with a null message, which also clears a message left by
  // an earlier pass.
  if (validator != null)
  {
   (validation, message) = await validator(Result);
  }

  ValidationMessage = message;
  ValidationResult = validation;
 }
 
 /// <summary>
 /// Exported as a CreatePromptBox factory; a missing title becomes empty and missing options become
 /// a default PromptBoxOptions.
 /// </summary>
 [Export(typeof(CreatePromptBox))]
 private static IPromptBox createPromptBox(string message, string title = null, PromptBoxOptions options = null)
 {
  return new PromptBox(message, title ?? string.Empty,options ?? new PromptBoxOptions());
 }
 
 protected override void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture)
 {
  base.OnCultureChanged(oldCulture, newCulture);
  
  this.NotifyOfPropertyChange(() => Culture);
 }
 
 protected override bool SetParent(object value)
 {
  // Only an IViewAware is accepted, so the cast in the Parent getter cannot fail.
  if (!(value is IViewAware))
  {
   throw new InvalidOperationException($"The parent of a {GetType()} can only be a {typeof(IViewAware)}");
  }

  return base.SetParent(value);
 }
 
 public void ButtonCancel()
 {
  SignalCancel();
 }
 
 public void SignalCancel()
 {
  m_result = string.Empty;
  TryClose();
 }

 public async void SignalOk()
 {
  // The state before this pass is kept so a Continue outcome can tell a first click from a
  // repeated one.
  var oldValidation = ValidationResult;
  var oldMessage = ValidationMessage;

  await checkValidation();
  
  switch (ValidationResult)
  {
   case PromptBoxValidation.Ok:
    TryClose();
    break;
    
   case PromptBoxValidation.Failed:
    Result = string.Empty;
    break;
    
   // Closes only when this pass matches the previous one. A first click moving from (Ok, null) to
   // (Continue, "warn") stays open to show the warning, and a second click that gets (Continue,
   // "warn") again closes.
   case PromptBoxValidation.Continue:
    if (ValidationMessage == oldMessage && ValidationResult == oldValidation)
    {
     TryClose();
    }
    break;
  }
 }

 public string GetValidatedResult()
 {
  // A Failed outcome yields null rather than the cleared text, which separates a rejection from an
  // empty answer.
  return ValidationResult switch
  {
   PromptBoxValidation.Failed => null,
   _ => Result
  };
 }
}
