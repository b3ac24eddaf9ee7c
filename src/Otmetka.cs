/*
 * Acts as a point in a route graph: posible_way holds the following points, and any car whose root
 * has LastOtmetka reports passing here on trigger entry.
 */
using UnityEngine;

public class Otmetka : MonoBehaviour {
    public Otmetka[] posible_way;

    public Otmetka GetNextOtmetka(){
        return posible_way[Random.Range(0, posible_way.Length)];

    }

    void OnTriggerEnter(Collider c){
        if (c.transform.root.GetComponent<LastOtmetka>()) {
            c.transform.root.GetComponent<LastOtmetka>().SetLastOtmetka(transform);
        }
    }
    
}
