/*
 * Holds inspector-set vehicle and animal volume values; it defines no methods.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SoundVolumeCategory : MonoBehaviour
{
    public float volumeVehicle;
    public float volumeAnimal;

    private CoreConfig coreConfig;
    private AudioSource audio;
}
