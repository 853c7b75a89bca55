/* Stand-in for macOS's Carbon event manager (host), the global hotkeys that the app registers through P/Invoke
 * (GetEventDispatcherTarget, InstallEventHandler, RegisterEventHotKey, UnregisterEventHotKey, GetEventParameter).
 * Plain: the registrations are recorded; StubPressHotKey delivers the hotkey event of a registered key combination to the
 * installed handler, as the system does when the user presses it. Built with the stand-in (stubs/Stubs.csproj). */
#include <stdint.h>

typedef int32_t (*EventHandler)(intptr_t handler, intptr_t event, intptr_t userData);

typedef struct
{
	uint32_t signature;
	uint32_t id;
} EventHotKeyID;

typedef struct
{
	uint32_t keyCode;
	uint32_t modifiers;
	EventHotKeyID id;
	int used;
} HotKey;

enum { MaxHotKeys = 64, EventNotHandledErr = -9874, EventHotKeyExistsErr = -9878, EventHotKeyInvalidErr = -9879 };

static HotKey hotKeys[MaxHotKeys];
static EventHandler installedHandler;
static intptr_t installedUserData;
static int dispatcher;

intptr_t GetEventDispatcherTarget(void)
{
	return (intptr_t)&dispatcher;
}

uint32_t InstallEventHandler(intptr_t target, EventHandler handler, uint64_t numTypes, const uint32_t *list, intptr_t userData, intptr_t *handlerRef)
{
	installedHandler = handler;
	installedUserData = userData;
	*handlerRef = (intptr_t)&installedHandler;
	return 0;
}

uint32_t RegisterEventHotKey(uint32_t keyCode, uint32_t modifiers, EventHotKeyID id, intptr_t target, uint32_t options, intptr_t *hotKeyRef)
{
	int free = -1;
	*hotKeyRef = 0;
	for (int i = 0; i < MaxHotKeys; i++)
	{
		if (hotKeys[i].used && hotKeys[i].keyCode == keyCode && hotKeys[i].modifiers == modifiers)
			return (uint32_t)EventHotKeyExistsErr;
		if (!hotKeys[i].used && free < 0)
			free = i;
	}
	if (free < 0)
		return (uint32_t)EventHotKeyInvalidErr;
	hotKeys[free] = (HotKey){ keyCode, modifiers, id, 1 };
	*hotKeyRef = (intptr_t)&hotKeys[free];
	return 0;
}

uint32_t UnregisterEventHotKey(intptr_t hotKeyRef)
{
	HotKey *hotKey = (HotKey *)hotKeyRef;
	if (hotKey < hotKeys || hotKey >= hotKeys + MaxHotKeys || !hotKey->used)
		return (uint32_t)EventHotKeyInvalidErr;
	hotKey->used = 0;
	return 0;
}

/* The event of a hotkey is the hotkey itself: its parameter is the ID that it was registered with. */
uint32_t GetEventParameter(intptr_t event, uint32_t name, uint32_t desiredType, uint32_t *actualType, uint64_t bufferSize, uint32_t *actualSize, EventHotKeyID *data)
{
	if (bufferSize < sizeof(EventHotKeyID))
		return (uint32_t)EventNotHandledErr;
	*actualType = desiredType;
	*actualSize = sizeof(EventHotKeyID);
	*data = ((HotKey *)event)->id;
	return 0;
}

/* The stand-in's own: the user presses the key combination (Carbon modifiers). The handler's answer, or
 * EventNotHandledErr when no handler is installed or the combination is not registered. */
int32_t StubPressHotKey(uint32_t keyCode, uint32_t modifiers)
{
	for (int i = 0; i < MaxHotKeys; i++)
		if (hotKeys[i].used && hotKeys[i].keyCode == keyCode && hotKeys[i].modifiers == modifiers && installedHandler)
			return installedHandler((intptr_t)&installedHandler, (intptr_t)&hotKeys[i], installedUserData);
	return EventNotHandledErr;
}

/* Stand-in for macOS's ApplicationServices accessibility check (host), in the same library: the process is trusted to
 * control the computer once the user grants it (StubSetProcessTrusted plays the grant); not until then. */
static int processTrusted;

int AXIsProcessTrusted(void)
{
	return processTrusted;
}

void StubSetProcessTrusted(int trusted)
{
	processTrusted = trusted;
}
