/*
 * Logs the terms of an arithmetic sequence starting at N1 with step D for Num terms, then the sum;
 * N1 2, D 3, Num 4 logs 2, 5, 8, 11 and 26.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    public int N1;
    public int D;
    public int Num;
	// Use this for initialization
	void Start ()
    {
        int sum = 0;
        int n = N1;
        sum += n;
        Debug.Log(n.ToString());
	    for(int a = 1;a<Num;a++)
        {
            n = n + D;
            sum += n;
            Debug.Log(n.ToString());
         }
        Debug.LogError(sum.ToString());
	}
}
