/*
 * Provides an annual-ranking refresh hook whose body does nothing.
 */
using UnityEngine;

public class AnnualCurrentOrder : MonoBehaviour
{
    public void RefreshAnnualRanking()
    {
    }
}
