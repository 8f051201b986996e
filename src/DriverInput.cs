/*
 * Base for input components; caches the car's VehicleControls, VehicleSetup and Inventory in Awake
 * for subclasses to write to.
 */
using UnityEngine;

public class DriverInput : MonoBehaviour
{
	protected VehicleControls controls;
	protected VehicleSetup vehicleSetup;
	protected Inventory inventory;

	void Awake ()
	{
		controls = GetComponent<VehicleControls>();
		vehicleSetup = GetComponent<VehicleSetup>();
		inventory = GetComponent<Inventory>();
	}
}
