/*
 * Reports progress for an id and passes a success flag to callback.
 */
using System;

namespace GooglePlayGames {
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
