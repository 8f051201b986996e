/*
 * An empty component: it declares no fields or methods of its own.
 */
using UnityEngine;

public class Log : MonoBehaviour 
{
    
	
}
