/*
 * Holds the player's run stats in static fields shared across the game. The class is not a
 * MonoBehaviour, so Unity never calls its Start.
 */
using UnityEngine;

public class PlayerProperties {



    /*
     *In the game , things like the number of cheesecores, lives, current health points and power
     *could be seen.
     * */

    public static int health = 100,number_of_lives,cheese_multiplier=1,cheesecount_total,cheesecount_per_sublevel,power,keys_taken;
    public static float distance, score;
    public static int distance_cheese_divider = 25;



    void Start ()
    {


    }
    /// <summary>
    /// Adds the vehicle's lives to the current count instead of replacing it, and takes the
    /// multiplier and divider from VehicleSelection tables by vehicle and lock level. It resets the
    /// other stats except total cheese and score.
    /// </summary>
    public static void init() {
        cheese_multiplier = 1;
        distance_cheese_divider = 25;
        number_of_lives += VehicleSelection.life_value[VehicleSelection.vehicle_number,VehicleSelection.life_lock[VehicleSelection.vehicle_number]];
        cheese_multiplier = VehicleSelection.cheese_value[VehicleSelection.vehicle_number, VehicleSelection.cheese_lock[VehicleSelection.vehicle_number]];
        distance_cheese_divider = VehicleSelection.dist_value[VehicleSelection.vehicle_number, VehicleSelection.dist_lock[VehicleSelection.vehicle_number]];
        health = 100;
        cheesecount_per_sublevel = 0;
        power = 0;
        keys_taken = 0;
        distance = 0f;
    }
}
