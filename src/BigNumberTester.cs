/*
 * On Start, multiplies the inspector-set BigNumber by each float and then each double in the
 * arrays and discards the results. This only exercises the multiplication operators.
 */
using UnityEngine;

public class BigNumberTester : MonoBehaviour
{
    public BigNumber number;
    public int testNo;


    public float[] floatVals;
    public double[] doubleVals;
    void Start()
    {
        MultiplyTest();
    }

    void MultiplyTest()
    {
        for (int i = 0; i < floatVals.Length; i++)
        {

            BigNumber floatVal = number * floatVals[i];

        }

        for (int i = 0; i < doubleVals.Length; i++) {


            BigNumber floatVal = number * doubleVals[i];

        }
       


    }
}
