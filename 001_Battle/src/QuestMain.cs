/*
 * Declares QuestMain as an empty subclass of Quest.Main.
 */
using Network;
using Quest;
using Quest.Result;

class QuestMain : Quest.Main
{
}
