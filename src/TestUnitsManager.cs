/*
 * Debug component that parses the eNotation, val1 and val2 strings into BigNumber values every
 * frame and stores their sum and difference, so the results show in the Inspector as the strings
 * are edited.
 */
using UnityEngine;

public class TestUnitsManager : MonoBehaviour
{
    public BigNumber currencyAmount;
    public string eNotation;

    public string val1;
    public string val2;
    public BigNumber caval1;
    public BigNumber caval2;
    public BigNumber res1;
    public BigNumber res2;

    // Use this for initialization
    void Start ()
    {
        
    }
	
	// Update is called once per frame
	void Update ()
    {
            currencyAmount = new BigNumber(eNotation);
        caval1 = new BigNumber(val1);
        caval2 = new BigNumber(val2);
        res1 = caval2 + caval1;
        res2 = caval1-caval2;
    }
}
