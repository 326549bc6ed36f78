/*
 * Gives an object a Tags whose collision tag starts as None.
 */
using UnityEngine;

public class TagsController : MonoBehaviour {

   public Tags tags = new Tags ();
}
