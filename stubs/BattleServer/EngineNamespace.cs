// The shared RPC_BATTLE_TYPE_ENUM.cs has a (unused) `using UnityEngine;`; this empty namespace lets the stand-in compile it without the engine.
namespace UnityEngine { }
