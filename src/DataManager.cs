/*
 * An empty plain class, not a component, and holds no data.
 */
using UnityEngine;


public class DataManager 
{
}
