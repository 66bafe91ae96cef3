using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sandbox1 : SandboxSheduler
{
    protected override IEnumerable<KeyValuePair<float, Action>> Shedule()
    {
        yield return Event(0f, CitiesN1N2);
        yield return Event(2f, CityN3);
        yield return Event(120f, CityN4);
        yield return Event(300f, CityN5);
        yield return Event(480f, CityN6);
    }

    private void CitiesN1N2()
    {
        SpawnOneOf(16, 2);
        SpawnOneOf(1, 8, 4, 32);
    }

    private void CityN3()
    {
        if (GroupSpawned(1))
        {
            SpawnNotSpawnedOneOf(8, 16, 2);
        }
        else if (GroupSpawned(8))
        {
            SpawnNotSpawnedOneOf(1, 16, 2);
        }
        else if (GroupSpawned(4))
        {
            SpawnNotSpawnedOneOf(32, 16, 2);
        }
        else if (GroupSpawned(32))
        {
            SpawnNotSpawnedOneOf(4, 16, 2);
        }
    }

    private void CityN4()
    {
        if (GroupSpawned(1))
        {
            SpawnNotSpawnedOneOf(8, 16, 2);
        }
        else if (GroupSpawned(8))
        {
            SpawnNotSpawnedOneOf(1, 16, 2);
        }
        else if (GroupSpawned(4))
        {
            SpawnNotSpawnedOneOf(32, 16, 2);
        }
        else if (GroupSpawned(32))
        {
            SpawnNotSpawnedOneOf(4, 16, 2);
        }
    }

    private void CityN5()
    {
        SpawnNotSpawnedOneOf(1, 2, 4, 8, 16, 32);
    }

    private void CityN6()
    {
        SpawnNotSpawnedOneOf(1, 2, 4, 8, 16, 32);
    }
}

public class Sandbox2 : SandboxSheduler
{
    protected override IEnumerable<KeyValuePair<float, Action>> Shedule()
    {
        yield return Event(0f, CitiesN1N2);
        yield return Event(30f, CityN3);
        yield return Event(180f, CityN4);
        yield return Event(420f, CityN5);
        yield return Event(660f, CityN6);
        yield return Event(880f, CityN7);
    }

    private void CitiesN1N2()
    {
        SpawnOneOf(1, 2, 4, 32, 64, 128);
        if (GroupSpawned(1))
        {
            Spawn(2);
        }
        else if (GroupSpawned(2))
        {
            SpawnOneOf(1, 4);
        }
        else if (GroupSpawned(4))
        {
            Spawn(2);
        }
        else if (GroupSpawned(32))
        {
            Spawn(64);
        }
        else if (GroupSpawned(64))
        {
            SpawnOneOf(32, 128);
        }
        else if (GroupSpawned(128))
        {
            Spawn(64);
        }
    }

    private void CityN3()
    {
        Spawn(8);
    }

    private void CityN4()
    {
        if (AllGroupsSpawned(1, 2, 8))
        {
            SpawnOneOf(4, 64, 32);
        }
        else if (AllGroupsSpawned(2, 4, 8))
        {
            SpawnOneOf(1, 64, 128);
        }
        else if (AllGroupsSpawned(32, 64, 8))
        {
            SpawnOneOf(1, 2, 128);
        }
        else if (AllGroupsSpawned(8, 64, 128))
        {
            SpawnOneOf(2, 4, 32);
        }
    }

    private void CityN5()
    {
        SpawnNotSpawnedOneOf(1, 2, 4, 32, 64, 128);
    }

    private void CityN6()
    {
        SpawnNotSpawnedOneOf(1, 2, 4, 32, 64, 128);
    }

    private void CityN7()
    {
        SpawnNotSpawnedOneOf(1, 2, 4, 32, 64, 128);
    }
}

public class Sandbox3 : SandboxSheduler
{
    protected override IEnumerable<KeyValuePair<float, Action>> Shedule()
    {
        yield return Event(0f, CitiesN1N2);
        yield return Event(30f, CityN3);
        yield return Event(170f, CityN4);
        yield return Event(350f, CityN5);
        yield return Event(530f, CityN6);
        yield return Event(710f, CityN7);
        yield return Event(890f, CityN8);
    }

    private void CitiesN1N2()
    {
        SpawnOneOf(4, 64);
        SpawnOneOf(1, 16);
    }

    private void CityN3()
    {
        if (AllGroupsSpawned(1, 4))
        {
            SpawnOneOf(8, 128);
        }
        else if (AllGroupsSpawned(16, 4))
        {
            SpawnOneOf(2, 32);
        }
        else if (AllGroupsSpawned(16, 64))
        {
            SpawnOneOf(8, 128);
        }
        else if (AllGroupsSpawned(1, 64))
        {
            SpawnOneOf(2, 32);
        }
    }

    private void CityN4()
    {
        if (AllGroupsSpawned(1, 4))
        {
            Spawn(32);
        }
        else if (AllGroupsSpawned(16, 4))
        {
            Spawn(128);
        }
        else if (AllGroupsSpawned(16, 64))
        {
            Spawn(2);
        }
        else if (AllGroupsSpawned(1, 64))
        {
            Spawn(8);
        }
    }

    private void CityN5()
    {
        SpawnNotSpawnedOneOf(1, 2, 4, 8, 16, 32, 64, 128);
    }

    private void CityN6()
    {
        SpawnNotSpawnedOneOf(1, 2, 4, 8, 16, 32, 64, 128);
    }

    private void CityN7()
    {
        SpawnNotSpawnedOneOf(1, 2, 4, 8, 16, 32, 64, 128);
    }

    private void CityN8()
    {
        SpawnNotSpawnedOneOf(1, 2, 4, 8, 16, 32, 64, 128);
    }
}

public class Sandbox3_3 : SandboxSheduler
{
    protected override IEnumerable<KeyValuePair<float, Action>> Shedule()
    {
        yield return Event(1f, CitiesN1N2);
        yield return Event(30f, CityN3);
        yield return Event(60f, CityN4);
        yield return Event(120f, CityN5);
        yield return Event(240f, CityN6);
        yield return Event(300f, CityN7);
    }

    private void CitiesN1N2()
    {
        SpawnOneOf(8, 1, 32, 2);
        if (GroupSpawned(8))
            Spawn(1);
        else if (GroupSpawned(1))
            SpawnOneOf(8, 32);
        else if (GroupSpawned(32))
            SpawnOneOf(1, 2);
        else if (GroupSpawned(2))
            SpawnOneOf(32, 16);
    }

    private void CityN3()
    {
        if (AllGroupsSpawned(8, 1))
            Spawn(32);
        else if (AllGroupsSpawned(1, 32))
            SpawnOneOf(8, 2);
        else if (AllGroupsSpawned(32, 2))
            SpawnOneOf(1, 16);
        else if (AllGroupsSpawned(2, 16))
            SpawnOneOf(64, 32);
    }

    private void CityN4()
    {
        if (AllGroupsSpawned(1, 32, 2))
            Spawn(8);
        else
            Spawn(4);
    }

    private void CityN5()
    {
        SpawnNotSpawnedOneOf(1, 2, 4, 8, 16, 32, 64);
    }

    private void CityN6()
    {
        SpawnNotSpawnedOneOf(1, 2, 4, 8, 16, 32, 64);
    }

    private void CityN7()
    {
        SpawnNotSpawnedOneOf(1, 2, 4, 8, 16, 32, 64);
    }
}

public class Sandbox4 : SandboxSheduler
{
    protected override IEnumerable<KeyValuePair<float, Action>> Shedule()
    {
        yield return Event(0f, CitiesN1N2);
        yield return Event(2f, CityN3);
        yield return Event(170f, CityN4);
        yield return Event(350f, CityN5);
        yield return Event(530f, CityN6);
        yield return Event(710f, CityN7);
        yield return Event(890f, CityN8);
    }

    private void CitiesN1N2()
    {
        SpawnOneOf(1, 4, 32, 128);
        if (GroupSpawned(1))
            Spawn(8);
        else if (GroupSpawned(4))
            Spawn(16);
        else if (GroupSpawned(32))
            Spawn(64);
        else if (GroupSpawned(128))
            Spawn(2);
    }

    private void CityN3()
    {
        if (AllGroupsSpawned(1, 8))
            SpawnNotSpawnedOneOf(4, 2);
        else if (AllGroupsSpawned(4, 16))
            SpawnNotSpawnedOneOf(8, 32);
        else if (AllGroupsSpawned(64, 32))
            SpawnNotSpawnedOneOf(16, 128);
        else if (AllGroupsSpawned(128, 2))
            SpawnNotSpawnedOneOf(1, 64);
    }

    private void CityN4()
    {
        if (AllGroupsSpawned(1, 8, 4)) SpawnNotSpawnedOneOf(16, 2);
        else if (AllGroupsSpawned(1, 8, 2)) SpawnNotSpawnedOneOf(4, 128);
        else if (AllGroupsSpawned(4, 16, 8)) SpawnNotSpawnedOneOf(1, 32);
        else if (AllGroupsSpawned(4, 16, 32)) SpawnNotSpawnedOneOf(8, 64);
        else if (AllGroupsSpawned(16, 64, 32)) SpawnNotSpawnedOneOf(4, 128);
        else if (AllGroupsSpawned(32, 64, 128)) SpawnNotSpawnedOneOf(16, 2);
        else if (AllGroupsSpawned(64, 128, 2)) SpawnNotSpawnedOneOf(1, 32);
        else if (AllGroupsSpawned(1, 128, 2)) SpawnNotSpawnedOneOf(8, 64);
    }

    private void CityN5()
    {
        SpawnNotSpawnedOneOf(1, 2, 4, 8, 16, 32, 64, 128);
    }

    private void CityN6()
    {
        SpawnNotSpawnedOneOf(1, 2, 4, 8, 16, 32, 64, 128);
    }

    private void CityN7()
    {
        SpawnNotSpawnedOneOf(1, 2, 4, 8, 16, 32, 64, 128);
    }

    private void CityN8()
    {
        SpawnNotSpawnedOneOf(1, 2, 4, 8, 16, 32, 64, 128);
    }
}
