using UnityEngine;


/// <summary>
/// this delegate is mainly intended for event networking, but can be
/// used locally whenever you wish to have one listener for event 'x'
/// that relays events to several more. ex. handle + pass on mouse
/// clicks or keyboard input.
/// </summary>
public delegate void vp_GlobalCallback();

/// <summary>
/// not just a very generic callback delegate that can be used for all
/// possible non-networked event types. it also supports return values,
/// which is not that common for SendMessage and Unity C# event systems
/// </summary>
public delegate R vp_GlobalCallbackReturn<R>();
/// <summary>
/// The return type always comes last, after the argument types: vp_GlobalCallbackReturn&lt;int,
/// bool&gt; takes an int and returns a bool.
/// </summary>
public delegate R vp_GlobalCallbackReturn<T, R>(T arg1);
public delegate R vp_GlobalCallbackReturn<T, U, R>(T arg1, U arg2);
public delegate R vp_GlobalCallbackReturn<T, U, V, R>(T arg1, U arg2, V arg3);
/// <summary>
/// These void forms mirror the returning ones, with one to three arguments.
/// </summary>
public delegate void vp_GlobalCallback<T>(T arg1);
public delegate void vp_GlobalCallback<T, U>(T arg1, U arg2);
public delegate void vp_GlobalCallback<T, U, V>(T arg1, U arg2, V arg3);

/// <summary>
/// the event system can send event messages to other objects in two ways:
/// the requirelistener version (more strict alternative) will print a
/// warning when an event messages triggers no listener methods, which may
/// help to debug why a certain event is not functioning
/// </summary>
public enum vp_GlobalEventMode
{
	/// <summary>
	/// This is the first member, so it is the enum's default value of 0.
	/// </summary>
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER
}
