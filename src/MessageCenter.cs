using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Handy message center, a replacement for SendMessage for 
/// discriminative subscription.
/// </summary>
public class MessageCenter : MonoBehaviour
{
	
	private static MessageCenter _instance;
	
	/// <summary>
	/// Creates an instance of <see cref="MessageCenter" />, if one
	/// doesn't exist.
	/// </summary>
	public static MessageCenter instance
	{
		get
		{
			// Created lazily on first use, so emitting or subscribing before any scene setup still
			// works.
			if (_instance == null)
			{
				GameObject m = new GameObject("MessageCenter");
				_instance = ( MessageCenter )m.AddComponent(typeof(MessageCenter));
				_instance.hash = new Hashtable();
			}
			
			return _instance;
		}
	}
    
    void OnDisable()
    {
        // Clearing the reference lets the next access build a fresh centre; all subscriptions of
        // the old one are lost.
        _instance = null;
    }

	private Hashtable hash;

    /// <summary>
    /// Shared scratch list, so Emit is not reentrant: emitting from inside a handler clears the
    /// outer call's list.
    /// </summary>
    static ArrayList _temp = new ArrayList();

    /// <summary>
    /// Emits the specified message. Works in a similar way to SendMessage.
    /// </summary>
    /// <param name='message'>
    /// Message.
    /// </param>
    /// <param name='param'>
    /// Message parameter.
    /// </param>
    public static void Emit(string message, object param)
    {
        // Each GameObject gets a message once even when several of its components subscribed,
        // because SendMessage reaches all its components anyway.
        _temp.Clear();
        foreach (Component c in GetList(message).ToArray())
        {
            // Destroyed components test false and are skipped, but stay in the list until
            // unsubscribed.
            if (c && !_temp.Contains(c.gameObject))
            {
                c.gameObject.SendMessage(message, param);
                _temp.Add(c.gameObject);
            }
        }
    }
    /// <summary>
    /// Subscribe the specified object to a specific message.
    /// </summary>
    /// <param name='type'>
    /// The message type to subscribe to.
    /// </param>
    /// <param name='c'>
    /// A component on a <see cref="GameObject" /> to subscribe.
    /// </param>
    public static void Subscribe(string type, Component c)
    {
        // Duplicate subscriptions are kept; Emit still sends only once per GameObject.
        GetList(type).Add(c);
    }

    /// <summary>
    /// Unsubscribe the specified object from a specific message.
    /// </summary>
    /// <param name='type'>
    /// The message type to unsubscribe from.
    /// </param>
    /// <param name='c'>
    /// A component on a <see cref="GameObject" /> to unsubscribe.
    /// </param>
    public static void Unsubscribe(string type, Component c)
    {
        GetList(type).Remove(c);
    }

    /// <summary>
    /// Creates an empty list for unknown message names, so emitting with no subscribers does
    /// nothing.
    /// </summary>
    private static ArrayList GetList(string message)
    {
        
        if (!instance.hash.ContainsKey(message))
        {
            instance.hash.Add(message, new ArrayList());
        } 
        return ( ArrayList )instance.hash[message];
    }

}
