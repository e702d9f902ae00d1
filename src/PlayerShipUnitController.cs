/*
 * Memberless ShipUnitController subtype that player ship controllers attach to new units.
 */
using UnityEngine;
public class PlayerShipUnitController : ShipUnitController
{

}
