using UnityEngine;
using Velterel.Constants;

public class AreaLocationManager : MonoBehaviour
{
  
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
      
    }
}
