/*
 * Five SandboxSheduler subclasses each describe a fixed spawn script. Shedule yields float-keyed
 * actions through Event, in rising key order, and each action calls the inherited helpers on the
 * lettered arguments. The first action makes opening picks with SpawnOneOf. Middle actions read
 * those picks back through GroupSpawned or AllGroupsSpawned and choose a follow-up. The last
 * actions call SpawnNotSpawnedOneOf over the whole letter set. Each if/else-if chain tests in
 * written order, so the first true branch wins, and a chain with no true branch spawns nothing.
 */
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
        // These are two independent picks, one from each list, and CityN3 branches only on the
        // second list.
        SpawnOneOf(E, B);
        SpawnOneOf(A, D, C, F);
    }

    private void CityN3()
    {
        // Each branch offers the letter paired with the found one in the second list (A with D, C
        // with F), plus E and B. If A and C both test true, only the A branch runs.
        if (GroupSpawned(A))
        {
            SpawnNotSpawnedOneOf(D, E, B);
        }
        else if (GroupSpawned(D))
        {
            SpawnNotSpawnedOneOf(A, E, B);
        }
        else if (GroupSpawned(C))
        {
            SpawnNotSpawnedOneOf(F, E, B);
        }
        else if (GroupSpawned(F))
        {
            SpawnNotSpawnedOneOf(C, E, B);
        }
    }

    private void CityN4()
    {
        // This is the same chain as CityN3, run again later, so it makes a fresh choice against
        // the state at that time.
        if (GroupSpawned(A))
        {
            SpawnNotSpawnedOneOf(D, E, B);
        }
        else if (GroupSpawned(D))
        {
            SpawnNotSpawnedOneOf(A, E, B);
        }
        else if (GroupSpawned(C))
        {
            SpawnNotSpawnedOneOf(F, E, B);
        }
        else if (GroupSpawned(F))
        {
            SpawnNotSpawnedOneOf(C, E, B);
        }
    }

    private void CityN5()
    {
        // CityN5 and CityN6 share this call, and each makes its own draw over all six letters.
        SpawnNotSpawnedOneOf(A, B, C, D, E, F);
    }

    private void CityN6()
    {
        SpawnNotSpawnedOneOf(A, B, C, D, E, F);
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
        // The letter of the first pick decides its partner below: A or C add B, B adds A or C, F
        // or H add G, and G adds F or H.
        SpawnOneOf(A, B, C, F, G, H);
        if (GroupSpawned(A))
        {
            Spawn(B);
        }
        else if (GroupSpawned(B))
        {
            SpawnOneOf(A, C);
        }
        else if (GroupSpawned(C))
        {
            Spawn(B);
        }
        else if (GroupSpawned(F))
        {
            Spawn(G);
        }
        else if (GroupSpawned(G))
        {
            SpawnOneOf(F, H);
        }
        else if (GroupSpawned(H))
        {
            Spawn(G);
        }
    }

    private void CityN3()
    {
        Spawn(D);
    }

    private void CityN4()
    {
        // Every triple holds D from CityN3 plus one opening pair. With B and A the first branch
        // matches and offers C, G or F, while B with C falls to the second branch.
        if (AllGroupsSpawned(A, B, D))
        {
            SpawnOneOf(C, G, F);
        }
        else if (AllGroupsSpawned(B, C, D))
        {
            SpawnOneOf(A, G, H);
        }
        else if (AllGroupsSpawned(F, G, D))
        {
            SpawnOneOf(A, B, H);
        }
        else if (AllGroupsSpawned(D, G, H))
        {
            SpawnOneOf(B, C, F);
        }
    }

    private void CityN5()
    {
        // CityN5 to CityN7 repeat this call over the six letters other than D and E.
        SpawnNotSpawnedOneOf(A, B, C, F, G, H);
    }

    private void CityN6()
    {
        SpawnNotSpawnedOneOf(A, B, C, F, G, H);
    }

    private void CityN7()
    {
        SpawnNotSpawnedOneOf(A, B, C, F, G, H);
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
        // The four combinations of these two picks match the four branches of CityN3 and CityN4.
        SpawnOneOf(C, G);
        SpawnOneOf(A, E);
    }

    private void CityN3()
    {
        // Combinations that share no letter get the same options: A with C and E with G both
        // choose D or H.
        if (AllGroupsSpawned(A, C))
        {
            SpawnOneOf(D, H);
        }
        else if (AllGroupsSpawned(E, C))
        {
            SpawnOneOf(B, F);
        }
        else if (AllGroupsSpawned(E, G))
        {
            SpawnOneOf(D, H);
        }
        else if (AllGroupsSpawned(A, G))
        {
            SpawnOneOf(B, F);
        }
    }

    private void CityN4()
    {
        // Each combination gets one fixed letter. For A with C, F is spawned whatever CityN3
        // chose.
        if (AllGroupsSpawned(A, C))
        {
            Spawn(F);
        }
        else if (AllGroupsSpawned(E, C))
        {
            Spawn(H);
        }
        else if (AllGroupsSpawned(E, G))
        {
            Spawn(B);
        }
        else if (AllGroupsSpawned(A, G))
        {
            Spawn(D);
        }
    }

    private void CityN5()
    {
        SpawnNotSpawnedOneOf(A, B, C, D, E, F, G, H);
    }

    private void CityN6()
    {
        SpawnNotSpawnedOneOf(A, B, C, D, E, F, G, H);
    }

    private void CityN7()
    {
        SpawnNotSpawnedOneOf(A, B, C, D, E, F, G, H);
    }

    private void CityN8()
    {
        SpawnNotSpawnedOneOf(A, B, C, D, E, F, G, H);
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
        // The B branch can add E, which the opening list lacks.
        SpawnOneOf(D, A, F, B);
        if (GroupSpawned(D))
            Spawn(A);
        else if (GroupSpawned(A))
            SpawnOneOf(D, F);
        else if (GroupSpawned(F))
            SpawnOneOf(A, B);
        else if (GroupSpawned(B))
            SpawnOneOf(F, E);
    }

    private void CityN3()
    {
        // Order matters here. If A was picked first and D added as its partner, the (D, A) test is
        // already true and F is spawned, so the (A, F) branch runs only when A came with F.
        if (AllGroupsSpawned(D, A))
            Spawn(F);
        else if (AllGroupsSpawned(A, F))
            SpawnOneOf(D, B);
        else if (AllGroupsSpawned(F, B))
            SpawnOneOf(A, E);
        else if (AllGroupsSpawned(B, E))
            SpawnOneOf(G, F);
    }

    private void CityN4()
    {
        // This chain has an else, so exactly one call is made: D when A, F and B are all present,
        // C otherwise.
        if (AllGroupsSpawned(A, F, B))
            Spawn(D);
        else
            Spawn(C);
    }

    private void CityN5()
    {
        SpawnNotSpawnedOneOf(A, B, C, D, E, F, G);
    }

    private void CityN6()
    {
        SpawnNotSpawnedOneOf(A, B, C, D, E, F, G);
    }

    private void CityN7()
    {
        SpawnNotSpawnedOneOf(A, B, C, D, E, F, G);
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
        // Each first pick has one fixed partner: A with D, C with E, F with G, and H with B.
        SpawnOneOf(A, C, F, H);
        if (GroupSpawned(A))
            Spawn(D);
        else if (GroupSpawned(C))
            Spawn(E);
        else if (GroupSpawned(F))
            Spawn(G);
        else if (GroupSpawned(H))
            Spawn(B);
    }

    private void CityN3()
    {
        // Each pair offers two letters, and CityN4 has two branches per pair, one for each letter
        // CityN3 could add.
        if (AllGroupsSpawned(A, D))
            SpawnNotSpawnedOneOf(C, B);
        else if (AllGroupsSpawned(C, E))
            SpawnNotSpawnedOneOf(D, F);
        else if (AllGroupsSpawned(G, F))
            SpawnNotSpawnedOneOf(E, H);
        else if (AllGroupsSpawned(H, B))
            SpawnNotSpawnedOneOf(A, G);
    }

    private void CityN4()
    {
        // For A, D and C the first branch offers E or B. The (A, D, B) branch is reached only when
        // the (A, D, C) test is false.
        if (AllGroupsSpawned(A, D, C)) SpawnNotSpawnedOneOf(E, B);
        else if (AllGroupsSpawned(A, D, B)) SpawnNotSpawnedOneOf(C, H);
        else if (AllGroupsSpawned(C, E, D)) SpawnNotSpawnedOneOf(A, F);
        else if (AllGroupsSpawned(C, E, F)) SpawnNotSpawnedOneOf(D, G);
        else if (AllGroupsSpawned(E, G, F)) SpawnNotSpawnedOneOf(C, H);
        else if (AllGroupsSpawned(F, G, H)) SpawnNotSpawnedOneOf(E, B);
        else if (AllGroupsSpawned(G, H, B)) SpawnNotSpawnedOneOf(A, F);
        else if (AllGroupsSpawned(A, H, B)) SpawnNotSpawnedOneOf(D, G);
    }

    private void CityN5()
    {
        SpawnNotSpawnedOneOf(A, B, C, D, E, F, G, H);
    }

    private void CityN6()
    {
        SpawnNotSpawnedOneOf(A, B, C, D, E, F, G, H);
    }

    private void CityN7()
    {
        SpawnNotSpawnedOneOf(A, B, C, D, E, F, G, H);
    }

    private void CityN8()
    {
        SpawnNotSpawnedOneOf(A, B, C, D, E, F, G, H);
    }
}
