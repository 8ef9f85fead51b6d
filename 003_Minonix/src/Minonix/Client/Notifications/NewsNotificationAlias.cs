// Callers name the news-notification types as NewsNotification.X next to a plain
// "using Minonix.Client.Notifications;", which C# cannot resolve to the sub-namespace; this alias lets
// them reach it.
global using NewsNotification = Minonix.Client.Notifications.NewsNotification;
