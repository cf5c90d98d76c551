using GooglePlayGames.BasicApi;
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// The visibility of an event.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// The event is not shown to players.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// The event is shown to players.
        /// </summary>
        Revealed = 2,
    }

    /// <summary>
    /// Interface for the events API.
    /// </summary>
    /// <remarks>
    /// Events track progress a player has made towards goals that
    /// were configured in the developer console. 
    /// </remarks>
    public interface IEventsClient
    {
        /// <summary>
        /// Fetches all events for this player.
        /// </summary>
        /// <param name="source">Where to fetch the data from.</param>
        /// <param name="callback">Invoked when the operation completes successfully.</param>
        void FetchAllEvents(DataSource source, 
            Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetches the event with the specified id for this player.
        /// </summary>
        /// <param name="source">Where to fetch the data from.</param>
        /// <param name="eventId">The achievement identifier</param>
        /// <param name="callback">Invoked when the operation completes successfully.</param>
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);
        
        /// <summary>
        /// Increments the step by the given amount for the event with the specified id.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="stepsToIncrement">The number of steps to increment.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
