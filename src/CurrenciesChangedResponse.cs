/*
 * Serializable result holding the current coin and token balances.
 */
using System;

[Serializable]
public class CurrenciesChangedResponse
{
    public bool success;
    public int currentCoins;
    public int currentTokens;
}
