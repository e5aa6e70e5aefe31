/*
 * The contract a keyboard host uses to show a keyboard for a text input and to hide any keyboard
 * beside it.
 */
using System.Collections.Generic;
using Interfaces.ClientService;
using Interfaces.UI.Interfaces;

namespace Dispatcher.AnimationKeyboards
{
    public interface IAnimatableKeyboard
    {
        void HideControl();
        void ShowKeyboard(ITextInput target, Dictionary<string, object> parameters = null, IClientService clientService = null);
    }
}
