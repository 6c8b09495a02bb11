using UnityEngine;

public class Background : MonoBehaviour
{
    public float speed;
    public float originalX;
    public float originalY;
    public float destinationX;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Scrolls toward destinationX and snaps back to the original position once x reaches it,
        // which makes the background loop.
        if(transform.position.x > destinationX){
            transform.localPosition = Vector2.MoveTowards(this.gameObject.transform.localPosition, new Vector2(destinationX,transform.position.y), speed*Time.deltaTime);
        }else{
            transform.position = new Vector2(originalX, originalY);
        }
    }
}
