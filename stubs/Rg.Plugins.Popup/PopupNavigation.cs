// Stand-in for the popup library's navigation: a real stack of popup pages above the app's
// pages. Push sends Appearing to the page, pop sends Disappearing.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation : IPopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => stack.AsReadOnly();

        /// <summary>
        /// The animate flag is ignored here and each task is already complete, whereas the library
        /// animates the popup and finishes when the animation ends.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            stack.Add(page);
            page.Parent = Xamarin.Forms.Application.Current;
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (stack.Count > 0)
                Remove(stack[stack.Count - 1]);
            return Task.CompletedTask;
        }

        public Task PopAllAsync(bool animate = true)
        {
            while (stack.Count > 0)
                Remove(stack[stack.Count - 1]);
            return Task.CompletedTask;
        }

        void Remove(PopupPage page)
        {
            stack.Remove(page);
            page.SendDisappearing();
        }
    }
}
