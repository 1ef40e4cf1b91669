-- INSERT_LOCAL_CODE adds the local code p_id of the column p_column_id and returns its ITEM_ID in p_pk.
-- UPDATE_TRANSCODING_RULE adds a rule to the transcoding p_tr_id, or, given p_tr_rule_id, replaces that
-- rule's values; the rule gets the local code p_lcd_id, the code p_cd_id (may be NULL) and the uncoded
-- value p_uncoded_value (may be NULL). p_pk returns the rule's TR_RULE_ID.
DELIMITER $$

CREATE PROCEDURE INSERT_LOCAL_CODE(IN p_id VARCHAR(255), IN p_column_id BIGINT, OUT p_pk BIGINT)
BEGIN
    INSERT INTO ITEM (ID) VALUES (p_id);
    SET p_pk = LAST_INSERT_ID();
    INSERT INTO LOCAL_CODE (LCD_ID, COLUMN_ID) VALUES (p_pk, p_column_id);
END$$

CREATE PROCEDURE UPDATE_TRANSCODING_RULE(IN p_tr_id BIGINT, IN p_tr_rule_id BIGINT, IN p_lcd_id BIGINT, IN p_cd_id BIGINT, IN p_uncoded_value VARCHAR(255), OUT p_pk BIGINT)
BEGIN
    IF p_tr_rule_id IS NULL THEN
        INSERT INTO TRANSCODING_RULE (TR_ID, UNCODED_VALUE) VALUES (p_tr_id, p_uncoded_value);
        SET p_pk = LAST_INSERT_ID();
    ELSE
        UPDATE TRANSCODING_RULE SET UNCODED_VALUE = p_uncoded_value WHERE TR_RULE_ID = p_tr_rule_id;
        DELETE FROM TRANSCODING_RULE_LOCAL_CODE WHERE TR_RULE_ID = p_tr_rule_id;
        DELETE FROM TRANSCODING_RULE_DSD_CODE WHERE TR_RULE_ID = p_tr_rule_id;
        SET p_pk = p_tr_rule_id;
    END IF;
    INSERT INTO TRANSCODING_RULE_LOCAL_CODE (TR_RULE_ID, LCD_ID) VALUES (p_pk, p_lcd_id);
    IF p_cd_id IS NOT NULL THEN
        INSERT INTO TRANSCODING_RULE_DSD_CODE (TR_RULE_ID, CD_ID) VALUES (p_pk, p_cd_id);
    END IF;
END$$

DELIMITER ;
