/*
 * Switches this GameObject off and/or on at one chosen lifecycle callback each, Awake, Start or
 * OnEnable, or never. Within a callback deactivation runs before activation, so naming the same
 * event for both leaves the object active.
 */
using UnityEngine;

public class DeactivateOnEvent : MonoBehaviour
{
		public enum onEvent
		{
				Never, Awake, Start, OnEnable
		}

		public onEvent deactivateOn = onEvent.Never;
		public onEvent activateOn   = onEvent.Never;

		private void Awake()
		{
				if (deactivateOn == onEvent.Awake)
				{
						gameObject.SetActive(false);
				}
				if (activateOn == onEvent.Awake)
				{
						gameObject.SetActive(true);
				}
		}

		private void Start()
		{
				if (deactivateOn == onEvent.Start)
				{
						gameObject.SetActive(false);
				}
				if (activateOn == onEvent.Start)
				{
						gameObject.SetActive(true);
				}
		}

		private void OnEnable()
		{
				if (deactivateOn == onEvent.OnEnable)
				{
						gameObject.SetActive(false);
				}
				if (activateOn == onEvent.OnEnable)
				{
						gameObject.SetActive(true);
				}
		}
}
