-- texts of the friend page (Page_FriendList); an id the base file already has keeps its text
INSERT OR IGNORE INTO TB_MST_TEXT (TEXT_SQ, KOR, TAI) VALUES
    (92301, 'No friends yet.', 'No friends yet.'),
    (92302, 'Friend request sent.', 'Friend request sent.'),
    (92303, 'Remove this friend?', 'Remove this friend?'),
    (92304, 'Recommended', 'Recommended');
