/*
 * Relays alert show and hide requests to subscribed components through two events, so any caller
 * holding this service can raise or clear an alert without a reference to the component that draws
 * it.
 */
using MudBlazor;
using System.Threading.Tasks;

namespace Peltevel.Common.Components
{
    public class AlertMainService
    {
        public delegate Task ShowAsync(string message, Severity severity = Severity.Normal);
        public delegate Task HideAsync();

        public string Message { get; set; }
        public Severity Severity { get; set; } = Severity.Normal;

        public event ShowAsync OnShowAsyncRequested;

        public event HideAsync OnHideAsyncRequested;


        public void Show(string message, Severity severity = Severity.Normal)
        {
            // With no subscriber, the call does nothing.
            OnShowAsyncRequested?.Invoke(message, severity);
        }

        public void Hide()
        {
            OnHideAsyncRequested?.Invoke();
        }
    }
}
