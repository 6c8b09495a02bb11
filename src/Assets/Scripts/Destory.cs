using UnityEngine;

public class Destory : MonoBehaviour
{
    public float DestinationX;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Removes the object once it has moved left to DestinationX or beyond.
        if(transform.position.x <= DestinationX){
            Destroy(this.gameObject);
        }
    }
}
