/*
 * Reports touch input as events: down and up without data, and move, press and swipe with Vector2
 * values. It also exposes left and right borders and an enable flag.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Gui.Core
{
    public interface ITouchableItem
    {
        event Action DownEvent;
        event Action<Vector2> MoveEvent; 
        event Action UpEvent;
        event Action<Vector2> PressEvent;
        event Action<Vector2> SwipeEvent;
        float LeftBorder { get; }
        float RightBorder { get; }
        bool Enabled { get; set; }
    }
}
