using UnityEngine;
using System;

/// <summary>FriendInfo is used to cache the online state of a friend. Identified by Name.</summary>
/// \ingroup publicApi
// ReSharper disable once CheckNamespace
public class FriendInfo
{
    /// <summary>
    /// Kept as an alias for UserId.
    /// </summary>
    [Obsolete("Use UserId.")]
    public string Name { get { return UserId; } }
    public string UserId { get; protected internal set; }

    public bool IsOnline { get; protected internal set; }
    public string Room { get; protected internal set; }
    /// <summary>
    /// An empty room name counts as not being in a room.
    /// </summary>
    public bool IsInRoom { get { return IsOnline && ! String.IsNullOrEmpty(Room); } }

    public override string ToString()
    {
        // An online friend without a room prints as "on master".
        return string.Format("{0}\t is: {1}", UserId, IsOnline ? (IsInRoom ? "playing" : "on master") : "offline");
    }
}
