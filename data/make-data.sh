#!/bin/sh
# Builds the master data (src/Resources/MasterDatas) and the stories (src/Resources/ScenarioDatas)
# from master.fbs and the JSON files beside it. *Compressed* and story files are wrapped in BPE stored blocks.
set -e
cd "$(dirname "$0")"
command -v flatc >/dev/null || { apt-get update && apt-get install -y flatbuffers-compiler; }
M=net.dallelin.luregirlsconverter.model
OUT=../src/Resources
TMP=$(mktemp -d)
trap 'rm -rf "$TMP"' EXIT

bpe() {
	python3 -c '
import sys
d = open(sys.argv[1], "rb").read()
o = bytearray(len(d).to_bytes(4, "big") + b"\x10\x00")
for i in range(0, len(d), 4096):
	o += len(d[i:i + 4096]).to_bytes(2, "big") + d[i:i + 4096]
open(sys.argv[2], "wb").write(o)' "$1" "$2"
}

# make <json> <root type> <output folder>
make() {
	flatc -b --root-type "$2" -o "$TMP" master.fbs "$1"
	name=$(basename "$1" .json).bytes
	mkdir -p "$3"
	case "$name" in
	*[Cc]ompressed*) bpe "$TMP/$name" "$3/$name" ;;
	*) cp "$TMP/$name" "$3/$name" ;;
	esac
}

while read -r name root; do
	make "master/$name.json" "$M.$root" "$OUT/MasterDatas"
done <<LIST
CharacterMasterCompressed CharacterMasterList
PortraitMasterSerialized PortraitMasterList
DisplayOffsetCompressed DisplayOffsetList
AdvBgCompressed AdvBgList
FishSpriteProperties FishSpritePropertyList
SpecialActionCoinSerialized SpecialActionCoinList
Input3x3FlickSerialized InputTargets
TutorialMessageCompressed TutorialMessageList
FlavorTriggerCompressed FlavorTriggerList
FlavorVoiceCompressed FlavorVoiceList
InGameCallSerialized InGameCallList
LureLevelExpSerialized LureSkillExpList
LureSkillExpSerialized LureSkillExpList
LureProfileSerialized LureProfileList
ItemMasterSerialized ItemMasterClientSideList
MissionMasterSerialized MissionMasterClientSideList
LIST

for f in scenario/*/*.json; do
	make "$f" net.dallelin.scenarioconverter.model.ScenarioElementModels "$OUT/ScenarioDatas/$(basename "$(dirname "$f")")"
done
