using UnityEngine;

public class CarFactory
{
    /// <summary>
    /// Places a car model, named by its alias, in the scene.
    /// </summary>
    public static GameObject CreateViewCar(string alias, Vector3 position, Quaternion rotation)
    {
        GameObject car = new GameObject(alias);
        car.transform.localPosition = position;
        return car;
    }
}
