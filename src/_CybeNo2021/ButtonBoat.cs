/*
 * Leaves whatever vehicle boat points to by calling the exit method of each boat, car or airplane
 * component found on it, then forgets it; with no vehicle set it does nothing.
 */
using UnityEngine;

/// <summary>
/// Кнопка выхода из транспорта 
/// </summary>
public class ButtonBoat : MonoBehaviour {
    public GameObject boat;

    public void ExitFromVehicle() {
        if (boat == null)
            return;
        if (boat.GetComponent<VehicleBoat>())
            boat.GetComponent<VehicleBoat>().SetInBoatFalse();
        if (boat.GetComponent<VehicleCar>())
            boat.GetComponent<VehicleCar>().SetInCarFalse();
        if (boat.GetComponent<VehicleAirplane>())
            boat.GetComponent<VehicleAirplane>().SetInCarFalse();
        boat = null;
    }
}
