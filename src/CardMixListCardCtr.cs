/*
 * Empty component that declares no fields, methods or Unity messages.
 */
using JsonFx.Json;
using Mono.Data.SqliteClient;
using Model;
using UnityEngine;

public class CardMixListCardCtr : MonoBehaviour 
{
}
