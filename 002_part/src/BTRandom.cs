/*
 * Linear congruential generator used in place of System.Random. Each Next() sets the state to
 * (seedA × state + seedB) mod int.MaxValue, starting from state 0, so seeds 3 and 5 yield 5, then
 * 20. The range overloads reduce that value by modulo, and the byte and double members throw.
 */
using System;

public class BTRandom : Random
{
    public const int M = int.MaxValue;//0X7FFFFFFF;

    private int m_nSeedA;
    private int m_nSeedB;
    private long m_lr;

    public BTRandom(int nA, int nB)
    {
        m_nSeedA = nA;
        m_nSeedB = nB;
    }

    public override int Next()
    {
        m_lr = (m_nSeedA * m_lr + m_nSeedB) % M;
        return (int)m_lr;
    }

    public override int Next(int nMin, int nMax)
    {
        // The upper bound is inclusive: Next(2, 4) adds 2 to Next() % 3.
        return nMin + (Next() % (nMax - nMin + 1));
    }

    public override int Next(int maxValue)
    {
        return Next(0, maxValue);
    }

    public override void NextBytes(byte[] buffer)
    {
        Exception e = new Exception("NoImplement");
        throw (e);
    }

    public override double NextDouble()
    {
        Exception e = new Exception("NoImplement");
        throw (e);
    }

    protected override double Sample()
    {
        Exception e = new Exception("NoImplement");
        throw (e);
    }
}
