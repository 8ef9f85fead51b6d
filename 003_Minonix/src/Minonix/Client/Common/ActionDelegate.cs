using System;

namespace Minonix.Client.Common
{
    /// <summary>
    /// Метод, на вход которого подается метод обратного вызова, по завершении обработки обратный вызов вызывается
    /// </summary>
    public delegate void ActionDelegate(Action onComplete);
}
