# Builds the C# library against the Unity stand-in, runs its NUnit tests, then the Java activity's Robolectric tests.
CS = target/cs

$(CS)/UnityEngine.dll: stubs/UnityEngine.cs
	mkdir -p $(CS)
	mcs -target:library -out:$@ $<

$(CS)/AndroidCommons.dll: src/AndroidCommons.cs $(CS)/UnityEngine.dll
	mcs -target:library -r:$(CS)/UnityEngine.dll -out:$@ $<

$(CS)/AndroidCommons.Tests.dll: src/test/cs/AndroidCommonsTest.cs $(CS)/AndroidCommons.dll
	mcs -target:library -r:$(CS)/UnityEngine.dll -r:$(CS)/AndroidCommons.dll -r:/usr/lib/cli/nunit.framework-2.6.3/nunit.framework.dll -out:$@ $<

$(CS)/Example.exe: example/Example.cs $(CS)/AndroidCommons.dll
	mcs -r:$(CS)/UnityEngine.dll -r:$(CS)/AndroidCommons.dll -out:$@ $<

.PHONY: test example
test: $(CS)/AndroidCommons.Tests.dll
	nunit-console -nologo -noresult $<
	mvn -B test

example: $(CS)/Example.exe
	mono $<
